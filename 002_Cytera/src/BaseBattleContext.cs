/*
 * Provides the shared setup and teardown of a battle scene: a subclass supplies a data provider
 * and an activity script, then Init seeds randomness, resets the encounter level, runs the
 * subclass's DoInitActions, subscribes to level-setup and end-battle events, and starts the script
 * on the given sequencer. When the level-setup event arrives, the provider processes the script's
 * spawns and a spawns-setup event is queued. The end-battle event removes both subscriptions.
 * Player and computer armies are built lazily through BattleFactory and cached in the two
 * GameObject fields.
 */
using System;
using Cytera.Core;

public abstract class BaseBattleContext : SceneContext 
{
    protected UnityEngine.GameObject        _npcObj     = null;
    protected UnityEngine.GameObject        _playerObj  = null;
    protected IBattleDataProvider           _dataProvider;
    protected AbstractActivityScript        _activityScript;
    
    
    // SceneContext ----------------------------------------------------------
	
    public override string SceneName
	{
        get { return "BattleScene"; }
	}

    public override void EnterState(SceneContextId previousContext)
    {
    }
    
    public override void LeaveState(SceneContextId nextContext)
    {
        // Leaving the battle scene resumes the preload manager.
        GameManager.PreloadManager.Resume();
    }
    
    public override bool HandleBackButton()
    {
        // only show pause/quit dialog if list has been spawned and not loading
        if (BattleManager.Instance != null && !BattleManager.Instance.LoadingScreenNode.activeSelf)
        {
            MissionPausedDialog dialog = GameManager.DialogManager.
                ForceDialog<MissionPausedDialog>();
            dialog.SetContext(this);
        }

        // returning true lets controller know not to take action
        return true;
    }

    public override string GetSceneMusic()
    {
        return "StarDestroyerMusic";
    }

    // Battle Context -----------------------

    public abstract ArmyType FirstPlayer();

    public abstract TurnType TurnType();

    public abstract void SetRandomSeed();

    public abstract void DoInitActions();

    public abstract void DoBattleComplete();

    public abstract string GetCurrentBlueprintName();

    public abstract string GetMissionName();

    //-------------------------------------

    public void Init(ActivityScriptSequencer sequencer)
    {
        // The subclass constructor must set _dataProvider before Init is called, because spawn
        // handling depends on it; without it Init throws.
        if (_dataProvider == null)
        {
            throw new System.ApplicationException("[IBattleContext] No BattleDataProvider supplied");
        }

        SetRandomSeed();

        // reset encouter level before each new battle.
        BattleFactory.SetEncounterLevel(0);

        // DoInitActions runs after the reset, so a subclass that sets its own encounter level
        // there keeps it, and one that does not fights at level 0.
        DoInitActions();

        // kick off the level setup by telling everyone they should process
        // their spawns
        BattleHelper.BattleEventManager.AddListener<LevelSetupEvent>(HandleLevelSetup);
        BattleHelper.BattleEventManager.AddListener<EndBattleEvent>(HandleEndBattle);

        // execute the level activity script provided
        sequencer.ProcessScript(_activityScript);
    }

    private bool HandleLevelSetup(LevelSetupEvent evt)
    {
        // begin processing the spawn lists. do not start actually creating
        // npc squads
        _dataProvider.ProcessSpawns(_activityScript.LevelDataContainer);

        BattleHelper.BattleEventManager.QueueEvent(new LevelSpawnsSetupEvent());

        // Returning false leaves the event for other listeners; the handlers in this code that
        // return true do so to consume an event.
        return false;
    }

    private bool HandleEndBattle(EndBattleEvent evt)
    {
        // Both subscriptions are dropped here, so a context reacts to only one battle's setup and
        // end.
        BattleHelper.BattleEventManager.DetachListener<LevelSetupEvent>(HandleLevelSetup);
        BattleHelper.BattleEventManager.DetachListener<EndBattleEvent>(HandleEndBattle);
        return false;
    }

    public virtual UnityEngine.GameObject PlayerArmy()
    {
        // The army is created on the first call only; later calls return the same object while the
        // field stays set.
        if (_playerObj == null)
        {
            _playerObj = BattleFactory.CreatePlayerArmy(GameManager.Player.SquadManager().GetBattleSquad());
        }

        return _playerObj;
    }

    public virtual UnityEngine.GameObject ComputerArmy()
    {
        if (_npcObj == null)
        {
            _npcObj = BattleFactory.CreateNPCArmy("npcArmy",_dataProvider);
        }

        return _npcObj;
    }

    public IBattleDataProvider DataProvider()
    {
        return _dataProvider;
    }

    public AbstractActivityScript ActivityScript()
    {
        return _activityScript;
    }
}
