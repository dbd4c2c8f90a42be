/*
 * Base for turn-container entries that run in two steps: SyncedUpdate recomputes readiness from
 * the attached requirements, then Process runs the subclass work once readiness holds.
 * Requirements are bound to this entry and its turn container when added, and they are polled on
 * each update. Subclasses supply DoSyncedUpdate and DoProcess, and may override DoStartEntry.
 */
using UnityEngine;
using System.Collections.Generic;

using Cytera.Core;

public abstract class ES_BaseEntry
{
    private bool _finished;

    private bool _processed;
    private bool _readyForProcess;

    private bool _processRequired;
    private bool _usedAsRequirement;


    private ES_TurnContainer _turntContainerContext;
    private List<ES_BaseRequirement> _reqirementsList = new List<ES_BaseRequirement>();

    public ES_BaseEntry(ES_TurnContainer turntContainerContext)
    {
        _turntContainerContext = turntContainerContext;

        _finished = false;

        _processed = false;

        _readyForProcess = false;

        _processRequired = true;
        _usedAsRequirement = false;
	}

    public bool ReadyForProcess
    {
        get { return _readyForProcess; }
    }

    public bool Processed
    {
        get { return _processed; }
    }

    public bool Finished
    {
        get { return _finished; }
    }

    public bool ProcessRequired
    {
        get { return _processRequired; }
        set { _processRequired = value; }
    }

    public bool UsedAsRequirement
    {
        get { return _usedAsRequirement; }
        set { _usedAsRequirement = value; }
    }


    /// <summary>
    /// Does nothing unless the last SyncedUpdate left the entry ready; after DoProcess it clears
    /// readiness, so a second call without another update is a no-op.
    /// </summary>
    public void Process()
    {
        if ( _readyForProcess )
        {
            DoProcess();

            _processed = true;
            _readyForProcess = false;
        }
    }

    /// <summary>
    /// Readiness starts true and any single unmet requirement makes it false, so an entry with no
    /// requirements is ready; DoSyncedUpdate runs last, so its changes count from the next update.
    /// </summary>
    public void SyncedUpdate()
    {
        _readyForProcess = true;

        foreach ( ES_BaseRequirement requirement in _reqirementsList )
        {
            requirement.SyncedUpdate();

            if ( !requirement.RequirementMet )
            {
                _readyForProcess = false;
            }
        }

        DoSyncedUpdate();
    }

    protected abstract void DoSyncedUpdate();
    protected abstract void DoProcess();

    public void AddRequirement( ES_BaseRequirement requirement )
    {
        requirement.TurnContainerContext = _turntContainerContext;
        requirement.EntryContext = this;

        _reqirementsList.Add( requirement );
    }

    public void Finish()
    {
        _finished = true;

    }

    public void StartEntry()
    {
        DoStartEntry();

    }

    /// <summary>
    /// Drops all requirements, so the next SyncedUpdate finds none unmet and marks the entry ready.
    /// </summary>
    public void MakeRedyForProcess()
    {
        _reqirementsList.Clear();

    }

    virtual protected void DoStartEntry()
    {

    }


}
