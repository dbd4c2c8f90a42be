using UnityEngine;

/// <summary>
/// The busy spinner shown over the dialogs while a request is in flight. Starts nest: the spinner
/// hides when every start has been stopped, or at once on a forced stop.
/// </summary>
public static class LoadingIndicator
{
    private static int _count;
    private static GameObject _indicator;

    public static void StartIndicator()
    {
        _count++;
        if (_indicator == null)
        {
            _indicator = new GameObject("LoadingIndicator");
            _indicator.transform.parent = GameManager.DialogManager.DialogParent.transform;
        }
        _indicator.SetActive(true);
    }

    public static void StopIndicator(bool force)
    {
        _count = force ? 0 : Mathf.Max(0, _count - 1);
        if (_count == 0 && _indicator != null)
        {
            _indicator.SetActive(false);
        }
    }
}
