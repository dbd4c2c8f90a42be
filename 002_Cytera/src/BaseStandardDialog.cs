/*
 * Adds prefab-based display: subclasses load their prefab in Awake into _prefab and _comp. DoShow
 * activates the prefab, sets _dirty so a subclass Update refreshes its text, shows the modal
 * background as _showModal says and subscribes to the back button. DoHide unsubscribes and
 * deactivates the prefab, after the out tween when there is one. CloseDialog can fire OnComplete
 * and then asks the dialog manager to close the dialog.
 */
using UnityEngine;
using Cytera.Core;

/// <summary>
/// The StandardDialog is a mission game controlled dialog that uses NGUI to control the UI
/// and the Overlay prefab to show it in camera space over the current game state.
/// </summary>
public abstract class BaseStandardDialog : BaseGameDialog
{
    /// <summary>
    /// Cleared by ClearState and DoDestroy, so a callback does not carry over to a later use of the
    /// dialog.
    /// </summary>
    public OnCompleteDelegate OnComplete;
    protected GameObject _prefab;
    protected BaseStandardDialogComponent _comp;

    protected bool _dirty = false;
    protected bool _showModal = true;

    /// <summary>
    /// Subclasses return true so that HandleBackButton closes the dialog.
    /// </summary>
    public virtual bool BackButtonClosesDialog
    {
        get
        {
            return false;
        }
    }

    public override void ClearState()
    {
        base.ClearState();
        OnComplete = null;
    }

    public void CloseDialog(bool doOnComplete = true)
    {
        if(doOnComplete)
        {
            DoOnComplete();
        }

        // OnComplete runs before the close request, so the callback runs while the dialog is still
        // open.
        GameManager.DialogManager.Close(this);
    }

    protected override void DoShow()
    {
        // Without a prefab nothing is shown, no listener is added and _dirty stays false.
        if (_prefab == null)
        {
            GameLog.LogError(string.Format("[BaseStandardDialog.{0}.DoShow] Main prefab is null ", GetType().ToString()));
            return;
        }

        _dirty = true;
        _prefab.SetActive(true);
        if (_comp.ModalBackground != null)
        {
            _comp.ModalBackground.SetActive(_showModal);
        }

        // Paired with the detach in DoHide; the showing guard in BaseGameDialog keeps this to one
        // subscription per showing.
        GameManager.EventManager.AddListener<BackButtonEvent>(HandleBackButton);
    }

    protected override void DoHide()
    {
        GameManager.DetachListener<BackButtonEvent>(HandleBackButton);

        if (_comp.tweenOut != null)
        {
            // The tween deactivates the prefab when it finishes; with no tween that happens at
            // once.
            _comp.tweenOut.onComplete = OnTweenOut;
            _comp.tweenOut.Activate();
        }
        else
        {
            OnTweenOut();
        }
    }

    void OnTweenOut()
    {
        if (_prefab == null)
        {
            GameLog.LogError(string.Format("[BaseStandardDialog.{0}.OnTweenOut] Main prefab is null ", GetType().ToString()));
            return;
        }

        //Reset the transform scales to make sure nothing bugout
        if (_comp.MainPanel != null)
        {
            // Alpha and scale are reset after the tween so the next DoShow starts at full size and
            // opacity, not where the tween stopped.
            _comp.MainPanel.alpha = 1;
            _comp.MainPanel.gameObject.transform.localScale = Vector3.one;
        }
        _prefab.SetActive(false);
    }

    /// <summary>
    /// Returns true only when it closed the dialog; subclasses override it to always return true
    /// and keep the back button from closing.
    /// </summary>
    public virtual bool HandleBackButton(BackButtonEvent evt)
    {
        if (BackButtonClosesDialog)
        {
            CloseDialog();
            return true;
        }

        return false;
    }

    override public void DoDestroy()
    {
        // This is Object.Destroy on the prefab instance, not BaseGameDialog.Destroy.
        Destroy(_prefab);
        _prefab = null;
        OnComplete = null;
    }

    protected void DoOnComplete()
    {
        if (OnComplete != null)
        {
            OnComplete();
        }
    }

    protected GameObject LoadDialogPrefab(string prefabName)
    {
        GameObject newPrefab = (GameObject)Instantiate(Resources.Load(prefabName));

        // Parenting the instance under the dialog's object places it in this dialog's hierarchy.
        newPrefab.transform.parent = gameObject.transform;

        return newPrefab;
    }
}
