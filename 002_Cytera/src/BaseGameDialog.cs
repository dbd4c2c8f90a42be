/*
 * Tracks whether a dialog is showing and leaves the visual work to the DoShow and DoHide of
 * subclasses. Show sets the flag, runs DoShow, logs a breadcrumb and, for MODAL_NO_BACK dialogs,
 * queues a change to a modal UI state. Hide runs DoHide only while the dialog is showing unless
 * forced, and Destroy forces a hide before the subclass tears down.
 */
using UnityEngine;

public abstract class BaseGameDialog : MonoBehaviour
{
    public enum ModalState
    {
        NOT_MODAL = 0,
        MODAL_NO_BACK,
        MODAL_WITH_BACK
    };

    public string DialogId { get; set; }
    protected bool _destroyWhenDone;
    /// <summary>
    /// Defaults to NOT_MODAL; Show acts only on MODAL_NO_BACK.
    /// </summary>
    protected ModalState _modalState;
    
    private bool _showing = false;
    
    public virtual void ClearState()
    {

    }

    abstract public void DoDestroy();

    public void Destroy()
    {
        // Forced, so DoHide runs even if the flag is already false, before DoDestroy releases the
        // prefab.
        Hide(true);
        DoDestroy();
    }

    public bool Showing
    {
        get { return _showing; }
    }

    public void Show()
    {
        // Set first, so a dialog that closes itself as it shows is hidden.
        _showing = true;
        DoShow();

        // string.Format renders a null DialogId as empty text.
        CrittercismHelper.LogBreadcrumb(string.Format("Dialog {0}", DialogId));

        if (_modalState == ModalState.MODAL_NO_BACK)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new ModalDialogNoBackState()));
        }
    }

    public void Hide(bool force = false)
    {
        // The guard keeps DoHide from running twice on a repeated Hide, which would repeat the
        // tween and listener detach.
        if(_showing || force)
        {
            _showing = false;
            DoHide();
        }
    }

    protected abstract void DoShow();
    protected abstract void DoHide();
}
