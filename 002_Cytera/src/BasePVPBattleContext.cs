/*
 * Turns a PVP instance into battle inputs: the instance's level becomes both the mission name and
 * a loaded level script, and its blueprint is captured through an out parameter. A PVPBattleData
 * provider wraps the instance so subclasses can queue opponents into it and end the battle on
 * demand.
 */
using System;
using Cytera.Core;
using UnityEngine;

public abstract class BasePVPBattleContext : BaseBattleContext 
{
    protected BasePVPInstance       _pvpInstance;
    protected string                _blueprint;
    protected string                _mission;
    
    public BasePVPBattleContext(BasePVPInstance pvpInstance)
    {
        //-- We just use any LoadedLevelScript for the spawns.
        _pvpInstance    = pvpInstance;
        // GetLevel returns the mission and fills _blueprint in the same call.
        _mission        = _pvpInstance.GetLevel(out _blueprint);
        _activityScript = new LoadedLevelScript(_mission);
        _dataProvider   = new PVPBattleData(pvpInstance);
    }

    public override SceneContextId ContextId
    {
        get { return SceneContextId.PVPMain; }
    }

    public override string GetCurrentBlueprintName()
    {
        return _blueprint;
    }

    public override ArmyType FirstPlayer()
    {
        return ArmyType.PLAYER;
    }

    public override TurnType TurnType()
    {
        return GameManager.Instance.turnType;
    }

    public override void SetRandomSeed()
    {
        int seed = UnityEngine.Time.renderedFrameCount;
        UnityEngine.Random.seed = seed;
    }

    public override string GetMissionName()
    {
        return "pvp:" + this._mission;
    }

    /// <summary>
    /// Relies on the constructor having set _dataProvider to a PVPBattleData.
    /// </summary>
    protected void QueueOpponent(PVPOpponent opponent)
    {
        (_dataProvider as PVPBattleData).QueueOpponent(opponent);
    }

    protected void ShowOpponentDialog(PVPOpponent opponent)
    {
        PVPOpponentIntroduceDialog dialog = GameManager.DialogManager.ForceDialog<PVPOpponentIntroduceDialog>();
        dialog.SetContent(opponent);
    }

    protected void EndBattleNow()
    {
        // The end is queued as an event with 0.1f rather than done inline, so it takes effect when
        // the battle event manager processes it.
        BattleHelper.BattleEventManager.QueueEvent(new EndBattleEvent(0.1f));
    }
}
