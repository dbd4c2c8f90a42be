/*
 * Stays RUNNING until paper doll precaching is done. The constructor subscribes to
 * LevelSpawnsSetupEvent; that event's handler starts PaperDollManager.Precache and sets _caching.
 * After that, Update completes once CacheComplete is true.
 */
using UnityEngine;

public class PrecachePaperDolls : AbstractInstruction
{
    private bool _caching;

    public PrecachePaperDolls()
    {
        BattleHelper.BattleEventManager.AddListener<LevelSpawnsSetupEvent>(ReadyToPrecache);
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.RUNNING;
    }

    public override void Update()
    {
        if (_caching)
        {
            if (BattleManager.Instance != null && BattleManager.Instance.PaperDollManager.CacheComplete)
            {
                state = ActivityScriptSequencer.SequenceState.COMPLETED;
                return;
            }
        }
    }

    private bool ReadyToPrecache(LevelSpawnsSetupEvent evt)
    {
        BattleManager.Instance.PaperDollManager.Precache();
        _caching = true;
        return false;
    }
}
