/*
 * Base for the crew tab states in MainScene, run under CrewSceneManager. EnterState subscribes
 * HandleButtonClicked to button clicks and hides the helper chooser frame if there is one.
 * LeaveState detaches the same handler, so a subclass that overrides either method needs to call
 * base to keep the subscription balanced. The subclasses shown here do call base first. ShowTabs
 * defaults to true.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class BaseCrewState : SceneContext
{
    public override bool HandleBackButton()
    {
        return false;
    }

    /// <summary>
    /// a_Crew queues a switch to a fresh CrewState, and b_Items does nothing. c_Crates shows a
    /// NOT_IMPLEMENTED bubble and is the only name that returns true. Any other name returns false.
    /// </summary>
    public bool HandleButtonClicked(ButtonClickedEvent e)
    {
        if (e.ButtonName == "a_Crew")
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
            return false;
        }
        if (e.ButtonName == "b_Items")
        {
            return false;
        }
        if (e.ButtonName == "c_Crates")
        {
            TextFXManager.BubbleText("NOT_IMPLEMENTED", "Card_c3po_Tier1", 2f, 3f, string.Empty, string.Empty, false, null);
            return true;
        }
        return false;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        GameManager.EventManager.AddListener<ButtonClickedEvent>(new Cytera.Core.EventHandlerDelegate<ButtonClickedEvent>(this.HandleButtonClicked), Cytera.Core.EventManager.Priority.DEFAULT);
        // The frame is looked up with argument false to test that it exists before the call with
        // true hides it.
        if (CrewSceneManager.Instance.HelperChooserFrame(false) != null)
        {
            CrewSceneManager.Instance.HelperChooserFrame(true).gameObject.SetActive(false);
        }
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        GameManager.DetachListener<ButtonClickedEvent>(new Cytera.Core.EventHandlerDelegate<ButtonClickedEvent>(this.HandleButtonClicked));
    }

    public override string GetSceneMusic()
    {
        return "MenuMusic";
    }

    public override string SceneName
    {
        get
        {
            return "MainScene";
        }
    }

    public override ISceneManager SceneManager
    {
        get
        {
            return CrewSceneManager.Instance;
        }
    }

    public virtual bool ShowTabs
    {
        get
        {
            return true;
        }
    }
}
