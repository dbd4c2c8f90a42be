using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ES_ turn container.
/// This holds everything for a particular turn including:
///   - effects that should be happening
///   - the action effect (if any)
/// </summary>
public class ES_TurnContainer
{
	private bool _turnCompleted;
	private bool _turnProcessed;

	private List<ES_BaseEntry> _turnEntries = new List<ES_BaseEntry>();

	public bool TurnCompleted
	{
		get
		{
			return _turnCompleted;
		}
	}

	public bool TurnProcessed
	{
		get
		{
			return _turnProcessed;
		}
	}

	public List<ES_BaseEntry> TurnEntries
	{
		get
		{
			return _turnEntries;
		}
	}
	
	public void AddEntry(ES_BaseEntry entry)
	{
		// Entries added after the completing entry are dropped.
		if (_turnCompleted)
		{
			return;
		}

		if (entry is ES_ActionCompleteEntry)
		{
			_turnCompleted = true;
		}
		
		_turnEntries.Add(entry);

		// This is a good spot to start the entry. Starting in add guarantees we added our turn end event.
		if (_turnCompleted)
		{
			foreach (ES_BaseEntry e in _turnEntries)
			{
				e.StartEntry();
			}
		}

	}

	public void SyncedUpdate()
	{
		_turnProcessed = true;

		// Every unprocessed entry is updated on each call, not only the first one, so later
		// entries can progress while earlier ones are still waiting.
		for (int i = 0; i < _turnEntries.Count; i++)
		{
			ES_BaseEntry entry = _turnEntries[i];

			if (entry.Processed)
			{
				continue;
			}

			// As soon as we find one entry that isnt processed, we haven't processed the entire list
			_turnProcessed = false;
			entry.SyncedUpdate();

			if (entry.ReadyForProcess)
			{
				entry.Process();
			}
		}
	}
}
