/*
 * Screen state where the player picks a helper for one mission operation. Entering registers card
 * click and hold handlers, opens the crew scene's helper chooser frame for the operation and shows
 * the operation's location backdrop. Leaving detaches both handlers and hides the frame, so
 * EnterState and LeaveState must come in pairs. A click assigns the card's helper, announces a
 * newly chosen helper and queues a switch to MissionLaunchTeamContext; a hold only shows a
 * preview.
 */
using Cytera.Core;
using UnityEngine;

public class HelperChooserContext : BaseMissionContext {

    private readonly MissionOperationInstance _missionEvent;

    public HelperChooserContext(MissionOperationInstance missionEvent) {
        _missionEvent = missionEvent;
    }

    public override SceneContextId ContextId {
        get { return SceneContextId.HelperChooser; }
    }

    public override void EnterState(SceneContextId previousContext) {
        base.EnterState(previousContext);

        GameManager.AddListener<CardClickedEvent>(HandleCardClicked, EventManager.Priority.DEFAULT);
        GameManager.AddListener<CardHoldEvent>(HandleCardHeld, EventManager.Priority.DEFAULT);

        // The title is pushed only when no helper is assigned yet. Re-entering with a helper
        // already chosen leaves the title bar unchanged.
        if(_missionEvent.GetHelper() == null) {
            TitleBar.Push(GameManager.TextManager.GetText("MISSION_TITLE_HELPER_SELECT", true));
        }
        CrewSceneManager.Instance.Activate();
        HelperChooserFrame frame = CrewSceneManager.Instance.HelperChooserFrame(true);
        frame.gameObject.SetActive(true);
        frame.Activate(_missionEvent);

        DisplayOperationInstanceBackground(_missionEvent);
    }

    /// <summary>
    /// Focuses the world bank on the operation's parent location, then shows the operation
    /// container at its local origin with its arrows off. MissionLaunchTeamContext has a private
    /// copy of these steps that leaves the arrows alone.
    /// </summary>
    protected void DisplayOperationInstanceBackground(MissionOperationInstance source) {
        MissionSceneManager.Instance.worldBank.Initialize();
        MissionSceneManager.Instance.worldBank.SetFocus(source.ParentChapter.ParentLocation);

        MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.OperationContainer.gameObject);
        MissionSceneManager.Instance.OperationContainer.gameObject.SetActive(true);
        MissionSceneManager.Instance.OperationContainer.transform.localPosition = Vector3.zero;
        MissionSceneManager.Instance.OperationContainer.arrows.SetEnabled(false);
    }

    public override void LeaveState(SceneContextId nextContext) {        
        GameManager.DetachListener<CardClickedEvent>(HandleCardClicked);
        GameManager.DetachListener<CardHoldEvent>(HandleCardHeld);

        // The frame is hidden only when HelperChooserFrame(false) returns a non-null value.
        if(CrewSceneManager.Instance.HelperChooserFrame(false) != null) {
            CrewSceneManager.Instance.HelperChooserFrame(true).gameObject.SetActive(false);
        }
    }

    public override string BreadcrumbParam() {
        return "launch_team_" + (_missionEvent == null ? string.Empty : _missionEvent.Id);
    }

    private static bool HandleCardHeld(CardHoldEvent evt) {
        HelperCardController card = evt.TargetCard.GetComponent<HelperCardController>();
        CrewSceneManager.Instance.HelperChooserFrame(true).DisplayPreview(card);  
        return false;
    }

    private bool HandleCardClicked(CardClickedEvent evt) {
        HelperCardController view = evt.ClickedCard.GetComponent<HelperCardController>();
        IMissionHelper helper = view.Helper;

        if(helper != null) {
            GameManager.Player.SquadManager().ClearBattleSquad();

            // This comparison is made before AssignHelper overwrites the old helper. Clicking the
            // already assigned helper skips the joined announcement but still moves on to the
            // launch team screen.
            bool isNewHelper = helper != _missionEvent.GetHelper();
            _missionEvent.AssignHelper(helper);
            if(isNewHelper) {
                string text = GameManager.TextManager.GetTextByKeyWithReplacedToken("MISSION_HELPER_JOINED", "HelperName", helper.GetName());
                GameManager.EventManager.QueueEvent(new FullScreenTextEvent(text, FlyText.Style.HELPER, null, true));
            }
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionLaunchTeamContext(_missionEvent), false));
        }
        return false;

    }



}
