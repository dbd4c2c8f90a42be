using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prepares the level for play, then queues LevelSetupEvent once scripts, render settings,
/// furniture and skybox are in place.
/// </summary>
public class SetupLevel : AbstractInstruction
{

    public SetupLevel(Level level, AbstractActivityScript script, bool endless,int missionMastery)
    {
        _level = level;
        _script = script;
        _endless = endless;
        _missionMastery = missionMastery;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.RUNNING;

        Transform cameraTransform = Camera.main.transform.root;
        SimplePathMover mover = cameraTransform.GetComponent<SimplePathMover>();
        if (mover != null)
        {
            mover.Level = _level;
            // Clears any leftover camera path before the new level's scripts are built.
            mover.SetPath(null);
        }
        
        Dictionary<string, object> opts = new Dictionary<string, object>();
        // Endless mode and the end activity are mutually exclusive options passed to the level
        // scripts.
        if (_endless)
        {
            opts.Add("OPT_ENDLESS_MAP", "true");
        }
        else
        {
            opts.Add("OPT_ADD_END_ACTIVITY", "true");
        }

        _level.UpdateScripts(_script, opts, _missionMastery);

        _level.ApplyRenderSettings();
        _level.ApplyFurnitureSettings();        //apply before adding spawns.  Furniture that has spawns uses 
                                                //Level.RenderFurniture to make the spawns.  But, ApplyRenderSettings 
                                                //also calls Level.RenderSpawns.  I hope this ordering doesn't make 
                                                //unexpected objects show up at the wrong time. (still needed to add furniture,
                                                //as level scripts will be pulling spawn paths from them)
        _level.ApplySkybox();

        BattleHelper.BattleEventManager.QueueEvent(new LevelSetupEvent());

        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }

    Level _level;
    AbstractActivityScript _script;
    bool _endless;
    int _missionMastery;
}
