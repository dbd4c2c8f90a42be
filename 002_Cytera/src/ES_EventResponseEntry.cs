/*
 * Turn-container entry with no per-frame work or processing of its own.
 */
using UnityEngine;

public class ES_EventResponseEntry : ES_BaseEntry
{
	public ES_EventResponseEntry(ES_TurnContainer turnContainerContext) : base(turnContainerContext) {}

	protected override void DoSyncedUpdate() {}
	protected override void DoProcess() {}
}
