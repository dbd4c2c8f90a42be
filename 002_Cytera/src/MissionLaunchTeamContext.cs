/*
 * Launch team screen for one mission operation. Entry runs squad, energy and helper checks. Only
 * when all pass does it activate the crew scene, queue the assigned helper's card and open the
 * launch team frame. The operation backdrop is shown either way. The back button and the reset
 * callback both queue a return to MissionOperationContext, and back also clears the helper.
 */
using Cytera.Core;
using Cytera.Kelowna.Character;
using UnityEngine;

public class MissionLaunchTeamContext : BaseMissionContext {

    private readonly MissionOperationInstance _missionEvent;
    private readonly OnCompleteDelegate _resetUIState;

    public MissionLaunchTeamContext(MissionOperationInstance missionEvent) {
        _missionEvent = missionEvent;
        // Built once here and handed to the squad and energy checks so that either can return to
        // this mission's operation screen.
        _resetUIState = () => GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionOperationContext(missionEvent), false));
    }

    public override SceneContextId ContextId {
        get { return SceneContextId.MissionLaunchTeam; }
    }

    public override void EnterState(SceneContextId previousContext) {
        base.EnterState(previousContext);

        if(TestMissionStart()) {
            CrewSceneManager.Instance.Activate();
            if(_missionEvent.GetHelper() != null) {
                GameManager.Player.SquadManager().QueueHelperCard(_missionEvent.GetHelper().GetHelperCard(false, null));
            }

        	MissionLaunchTeamFrame frame = CrewSceneManager.Instance.MissionLaunchTeamFrame;
        	frame.SetMissionEvent(_missionEvent);
        	frame.gameObject.SetActive(true);
            frame.Activate();
        }

        DisplayOperationInstanceBackground(_missionEvent);
    }

    private void DisplayOperationInstanceBackground(MissionOperationInstance source) {
        MissionSceneManager.Instance.worldBank.Initialize();
        MissionSceneManager.Instance.worldBank.SetFocus(source.ParentChapter.ParentLocation);

        MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.OperationContainer.gameObject);
        MissionSceneManager.Instance.OperationContainer.gameObject.SetActive(true);
        MissionSceneManager.Instance.OperationContainer.transform.localPosition = Vector3.zero;
    }

    public override void LeaveState(SceneContextId nextContext) {
        CrewSceneManager.Instance.MissionLaunchTeamFrame.ClearAll();
        CrewSceneManager.Instance.MissionLaunchTeamFrame.gameObject.SetActive(false);
    }

    public override string BreadcrumbParam() {
        return "launch_team_" + (_missionEvent == null ? string.Empty : _missionEvent.Id);
    }

    /// <summary>
    /// Checks run in the order squad, energy, helper and stop at the first failure. The true flags
    /// and the reset callback are passed through to the checks.
    /// </summary>
    private bool TestMissionStart() {
        bool isOK = true;
        isOK = isOK && _missionEvent.CheckMissionSquad(true, _resetUIState);
        isOK = isOK && GameManager.Player.EnergyManager().CheckEnergy(_missionEvent, true, _resetUIState);
        isOK = isOK && _missionEvent.CheckHelper(true);
        return isOK;
    }

    public override bool HandleBackButton() {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionOperationContext(_missionEvent), false));
        // The helper is cleared after the return is queued. MissionOperationContext also clears it
        // on entry.
        _missionEvent.AssignHelper(null);
        return true;
    }

}
