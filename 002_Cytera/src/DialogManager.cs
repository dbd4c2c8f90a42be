using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, shows and reuses the game's dialogs. Each dialog is a component on its own object
/// under DialogParent; a closed dialog is destroyed, while one that CloseAll hid is kept and, with
/// its state cleared, serves the next request for its type. ForceDialog shows a dialog at once, over
/// any other; QueueDialog shows it once no dialog is showing. Both return the dialog before its Start
/// runs, so callers can fill it.
/// </summary>
public class DialogManager
{
    private GameObject _dialogParent;
    private readonly List<BaseGameDialog> _dialogs = new List<BaseGameDialog>();
    private readonly List<BaseGameDialog> _queue = new List<BaseGameDialog>();

    /// <summary>
    /// A currency or energy check with alert that finds the player short opens the out-of dialog for it; the dialog
    /// calls the check's onComplete once it is cleared.
    /// </summary>
    public DialogManager()
    {
        GameManager.AddListener<CurrencyRequiredEvent>(HandleCurrencyRequired);
        GameManager.AddListener<EnergyRequiredEvent>(HandleEnergyRequired);
        GameManager.AddListener<SceneChangeEvent>(HandleSceneChange);
    }

    /// <summary>
    /// The object the dialogs live under; it outlives scene loads with the GameManager.
    /// </summary>
    public GameObject DialogParent
    {
        get
        {
            Init();
            return _dialogParent;
        }
    }

    public void Init()
    {
        if (_dialogParent == null)
        {
            _dialogParent = new GameObject("Dialogs");
            _dialogParent.transform.parent = GameManager.ServicesNode.transform;
        }
    }

    /// <summary>
    /// Destroys every dialog and the queue.
    /// </summary>
    public void CleanupDialogs()
    {
        foreach (BaseGameDialog dialog in _dialogs)
        {
            dialog.Destroy();
            Object.Destroy(dialog.gameObject);
        }
        _dialogs.Clear();
        _queue.Clear();
    }

    public T ForceDialog<T>(string dialogId = null) where T : BaseGameDialog
    {
        T dialog = FindQueued<T>(dialogId);
        if (dialog != null)
        {
            _queue.Remove(dialog);
        }
        else
        {
            dialog = GetDialog<T>(dialogId);
        }
        ShowDialog(dialog);
        return dialog;
    }

    /// <summary>
    /// A dialog with the same id that is already waiting or showing is returned instead of a second one.
    /// </summary>
    public T QueueDialog<T>(string dialogId = null) where T : BaseGameDialog
    {
        T dialog = FindQueued<T>(dialogId);
        if (dialog != null)
        {
            return dialog;
        }

        dialog = GetDialog<T>(dialogId);
        if (!dialog.Showing && (IsDialogShowing() || _queue.Count > 0))
        {
            dialog.gameObject.SetActive(false);
            _queue.Add(dialog);
        }
        else
        {
            ShowDialog(dialog);
        }
        return dialog;
    }

    /// <summary>
    /// A closed dialog is done with: the next request for its type gets a new one, whose Start runs again.
    /// </summary>
    public void Close(BaseGameDialog dialog)
    {
        Remove(dialog);
        ShowNext();
    }

    private void Remove(BaseGameDialog dialog)
    {
        dialog.Hide();
        _dialogs.Remove(dialog);
        Object.Destroy(dialog.gameObject);
    }

    /// <summary>
    /// Hides every showing dialog and drops the waiting ones.
    /// </summary>
    public void CloseAll()
    {
        _queue.Clear();
        foreach (BaseGameDialog dialog in _dialogs)
        {
            if (dialog.Showing)
            {
                dialog.Hide();
            }
        }
    }

    public bool IsDialogShowing()
    {
        return _dialogs.Exists(d => d.Showing);
    }

    private T FindQueued<T>(string dialogId) where T : BaseGameDialog
    {
        if (dialogId == null)
        {
            return null;
        }
        return _queue.Find(d => d is T && d.DialogId == dialogId) as T;
    }

    /// <summary>
    /// The showing dialog of the type and id, else a closed dialog of the type, cleared, or a new one.
    /// Creating it runs its Awake, which loads its prefab.
    /// </summary>
    private T GetDialog<T>(string dialogId) where T : BaseGameDialog
    {
        dialogId = dialogId ?? typeof(T).Name;
        T dialog = _dialogs.Find(d => d is T && d.Showing && d.DialogId == dialogId) as T;
        if (dialog != null)
        {
            return dialog;
        }
        dialog = _dialogs.Find(d => d is T && !d.Showing && !_queue.Contains(d)) as T;
        if (dialog != null)
        {
            dialog.ClearState();
        }
        else
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = DialogParent.transform;
            dialog = go.AddComponent<T>();
            _dialogs.Add(dialog);
        }
        dialog.DialogId = dialogId;
        return dialog;
    }

    private void ShowDialog(BaseGameDialog dialog)
    {
        if (!dialog.Showing)
        {
            dialog.gameObject.SetActive(true);
            dialog.Show();
        }
    }

    private bool HandleCurrencyRequired(CurrencyRequiredEvent evt)
    {
        BaseStandardDialog dialog;
        switch (evt.CurrencyType)
        {
            case CurrencyType.HardMoney:
                OutOfHardMoneyDialog hard = ForceDialog<OutOfHardMoneyDialog>();
                hard.SetAmountRequired(evt.Amount);
                hard.SetAllowStore(evt.AllowStore);
                dialog = hard;
                break;
            case CurrencyType.PvpMoney:
                dialog = ForceDialog<OutOfPVPMoneyDialog>();
                break;
            default:
                OutOfSoftMoneyDialog soft = ForceDialog<OutOfSoftMoneyDialog>();
                soft.SetType(OutOfXType.OutOfX);
                dialog = soft;
                break;
        }
        dialog.OnComplete = evt.OnComplete;
        return false;
    }

    /// <summary>
    /// A dialog belongs to the scene it was opened over: when another scene loads, the showing ones are closed and the
    /// next waiting one shows.
    /// </summary>
    private bool HandleSceneChange(SceneChangeEvent evt)
    {
        _dialogs.FindAll(d => d.Showing).ForEach(Remove);
        ShowNext();
        return false;
    }

    private bool HandleEnergyRequired(EnergyRequiredEvent evt)
    {
        OutOfEnergyDialog dialog = ForceDialog<OutOfEnergyDialog>();
        dialog.SetType(OutOfXType.OutOfX);
        dialog.OnComplete = evt.OnComplete;
        return false;
    }

    private void ShowNext()
    {
        if (_queue.Count > 0 && !IsDialogShowing())
        {
            BaseGameDialog next = _queue[0];
            _queue.RemoveAt(0);
            ShowDialog(next);
        }
    }
}
