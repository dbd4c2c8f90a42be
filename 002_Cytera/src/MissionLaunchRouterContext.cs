/*
 * On entry, checks the mission squad and then the energy for the operation, and starts the event
 * only if both checks pass. The stored reset callback is passed to both checks.
 */
using Cytera.Core;
using Cytera.Core.Asset;
using Cytera.Kelowna.Character;
using UnityEngine;

public class MissionLaunchRouterContext : BaseMissionContext {

    private MissionOperationInstance _missionEvent;
    private OnCompleteDelegate _resetUIState;

    public MissionLaunchRouterContext(MissionOperationInstance missionEvent, OnCompleteDelegate resetUIState)
    {
        _missionEvent = missionEvent;
        _resetUIState = resetUIState;
    }

    public override SceneContextId ContextId {
        get { return SceneContextId.MissionLaunchRouter; }
    }

    public override void EnterState(SceneContextId previousContext) {
        // The base EnterState is not called, so mission screens are not cleared on entry.
        TestMissionStart();
    }

    public override string BreadcrumbParam() {
        return _missionEvent == null ? string.Empty : _missionEvent.Id;
    }

    private void TestMissionStart() {
        bool isOK = true;
        // The && chain stops at the first failure, so energy is not checked when the squad check
        // fails.
        isOK = isOK && _missionEvent.CheckMissionSquad(true, _resetUIState);
        isOK = isOK && GameManager.Player.EnergyManager().CheckEnergy(_missionEvent, true, _resetUIState);

        if(isOK) {
            _missionEvent.StartEvent();        
        }
    }

    public override bool HandleBackButton()
    {
        return true;
    }
}
