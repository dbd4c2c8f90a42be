/*
 * Requirements that a sequencer entry waits on, polled each frame through SyncedUpdate. Each
 * subclass advances its own state in DoSyncedUpdate and then reports through CheckRequirement;
 * once the check returns true the result latches and neither method is called again. The
 * subclasses wait for another entry to finish, for a countdown to expire, or for every other entry
 * of the turn to be processed.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ES_BaseRequirement
{
	private ES_TurnContainer _turnContainerContext;
	private ES_BaseEntry _entryContext;
	private bool _requirementMet;

	public bool RequirementMet { get { return _requirementMet; } }
	public ES_TurnContainer TurnContainerContext { get { return _turnContainerContext; } set { _turnContainerContext = value; } }
	public ES_BaseEntry EntryContext { get { return _entryContext; } set { _entryContext = value; } }

	public void SyncedUpdate()
	{
		if(!RequirementMet)
		{
			DoSyncedUpdate();
			_requirementMet = CheckRequirement();
		}
	}

	protected abstract void DoSyncedUpdate();
	protected abstract bool CheckRequirement();
}

public class ES_EntryFinishedRequirement : ES_BaseRequirement
{
	private ES_BaseEntry _entry;

	public ES_BaseEntry Entry { get { return _entry; } set { _entry = value; } }

	public ES_EntryFinishedRequirement(ES_BaseEntry entry)
	{
		Entry = entry;
		Entry.UsedAsRequirement = true;
	}

	protected override void DoSyncedUpdate() {}
	
	protected override bool CheckRequirement()
	{
		if(Entry != null && Entry.Finished)
			return true;
		
		return false;
	}
}

public class ES_TimedDelayRequirement : ES_BaseRequirement
{
	private float _delay;

	public float Delay { get { return _delay; } set { _delay = value; } }

	public ES_TimedDelayRequirement(float delay)
	{
		this.Delay = delay;
	}
	
	protected override void DoSyncedUpdate()
	{
		// Counts down by frame time before the check in the same call; a delay of 0.5 at 60 fps is
		// met after about 30 updates.
		_delay -= Time.deltaTime;
	}
	
	protected override bool CheckRequirement()
	{
		return (_delay <= 0);
	}
}

public class ES_TurnProcessedRequirement : ES_BaseRequirement
{
	public ES_TurnProcessedRequirement() {}

	protected override void DoSyncedUpdate() {}
	protected override bool CheckRequirement()
	{
		// TurnContainerContext must be set before the first update; the requirement is met when
		// every other entry that requires processing has been processed, including when the list
		// is empty.
		List<ES_BaseEntry> turnEntries = this.TurnContainerContext.TurnEntries;
		foreach (ES_BaseEntry entry in turnEntries)
		{
			//Skip this entry because it is this requirements entry
			if (ReferenceEquals(this.EntryContext, entry))
				continue;
			if(entry.Processed == false && entry.ProcessRequired == true)
				return false;
		}

		return true;
	}
}
