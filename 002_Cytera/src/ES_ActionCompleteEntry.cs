/*
 * Entry whose processing queues a RenderPhaseCompleteEvent to the battle event manager; its synced
 * update adds no work of its own.
 */
using UnityEngine;

using Cytera.Core;

public class ES_ActionCompleteEntry : ES_BaseEntry
{
    public ES_ActionCompleteEntry( ES_TurnContainer turnContainerContext ) : base(turnContainerContext)
    {
    }

    protected override void DoSyncedUpdate()
    {
	}

    protected override void DoProcess()
    {
        BattleHelper.BattleEventManager.QueueEvent(new RenderPhaseCompleteEvent());
    }
}
