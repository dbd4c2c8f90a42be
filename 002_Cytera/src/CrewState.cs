/*
 * Main crew screen. Entering runs the base tab setup, records the previous context, listens for
 * card clicks, sets the title and hint, and activates the crew frame. Leaving detaches the tab
 * listener, packs the main squad's slots, clears and hides the frame, and detaches the click
 * listener. A clicked portrait card opens CrewSingleCardState, and Back leads to the mission world
 * select screen.
 */
using UnityEngine;

public class CrewState : BaseCrewState
{
    /// <summary>
    /// Read by HandleBackButton to choose where the world location comes from.
    /// </summary>
    private SceneContextId _previousContext;

    /// <summary>
    /// A clicked object without a PortraitCardController, or whose model is not a BaseCardInstance,
    /// is ignored. The method returns false in every case.
    /// </summary>
    public bool CrewCardClicked(CardClickedEvent evt)
    {
        PortraitCardController component = evt.ClickedCard.GetComponent<PortraitCardController>();
        BaseCardInstance model = (component != null) ? (component.model as BaseCardInstance) : null;
        if (model != null)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(model, null), false));
        }
        return false;
    }

    /// <summary>
    /// After a battle, the location is the current mission's chapter location, if a mission exists.
    /// Otherwise it is the mission scene's focused world, when that scene and its world bank exist.
    /// If neither applies, MissionWorldSelectContext receives a null location.
    /// </summary>
    public override bool HandleBackButton()
    {
        MissionLocationInstance parentLocation = null;
        if (this._previousContext == SceneContextId.BattleScene)
        {
            MissionOperationInstance currentMission = GameManager.Player.MissionManager().CurrentMission;
            if (currentMission != null)
            {
                parentLocation = currentMission.ParentChapter.ParentLocation;
            }
        }
        else if ((MissionSceneManager.Instance != null) && (MissionSceneManager.Instance.worldBank != null))
        {
            parentLocation = MissionSceneManager.Instance.worldBank.mFocusWorld;
        }
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(parentLocation), false));
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        base.EnterState(previousContext);
        this._previousContext = previousContext;
        GameManager.EventManager.AddListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(this.CrewCardClicked), Cytera.Core.EventManager.Priority.DEFAULT);
        TitleBar.SetText(GameManager.TextManager.GetText("SQ_MAIN_TITLE_CREW", true), null, false);
        HintBar.SetText(GameManager.TextManager.GetText("SQ_MAIN_HINT_CREW", true));
        CrewSceneManager.Instance.CrewFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.CrewFrame.Activate();
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        base.LeaveState(nextContext);
        GameManager.Player.SquadManager().GetMainSquad().PackSlots();
        CrewSceneManager.Instance.CrewFrame.ClearAll(true);
        CrewSceneManager.Instance.CrewFrame.gameObject.SetActive(false);
        GameManager.DetachListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(this.CrewCardClicked));
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.Crew;
        }
    }

    public override bool ShowLoadingIndicator
    {
        get
        {
            return true;
        }
    }
}
