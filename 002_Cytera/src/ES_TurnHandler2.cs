/*
 * Groups incoming battle events into turn containers and advances them. Each event becomes entries
 * in the first container not yet marked completed, or in a new one if none qualifies. SyncedUpdate
 * advances only completed containers and removes those that report they are processed.
 */
using Cytera.Mobile.MetagameCore.MetagameScripts.Cards;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using Cytera.Core;

public class ES_TurnHandler2 : MonoBehaviour
{
    private readonly List<ES_TurnContainer> _turnContainers = new List<ES_TurnContainer>();
    private readonly Queue<ES_TurnContainer> _turnDisposeQueue = new Queue<ES_TurnContainer>();

    public void AddEvent(BaseEvent evt)
    {
        AddEventToQueue(evt);
    }

    public void SyncedUpdate()
    {
        // Containers are visited in creation order.
        for (int i = 0; i < _turnContainers.Count; i++)
        {
            ES_TurnContainer turnContainer = _turnContainers[i];
            if (turnContainer.TurnCompleted)
            {
                turnContainer.SyncedUpdate();
                if (turnContainer.TurnProcessed)
                {
                    _turnDisposeQueue.Enqueue(turnContainer);
                }
            }
        }

        // Removal is deferred to this loop so the list is not changed while it is being indexed
        // above.
        while (_turnDisposeQueue.Count > 0)
        {
            ES_TurnContainer turnContainer = _turnDisposeQueue.Dequeue();
            _turnContainers.Remove(turnContainer);
        }
    }


    private void AddEventToQueue(BaseEvent evt)
    {
        ES_TurnContainer assignedTurnContainer = null;

        foreach (ES_TurnContainer container in _turnContainers)
        {
            if (!container.TurnCompleted)
            {
                assignedTurnContainer = container;
                break;
            }

        }

        if (assignedTurnContainer == null)
        {
            assignedTurnContainer = new ES_TurnContainer();
            _turnContainers.Add(assignedTurnContainer);
        }

        // The factory returns a list of entries for one event; all of them go into the same
        // container, in the returned order.
        List<ES_BaseEntry> listOfEntries = ES_EventEntryFactory.Factory.CreateEntryFromEvent(evt, assignedTurnContainer);

        foreach (ES_BaseEntry entry in listOfEntries)
        {
            assignedTurnContainer.AddEntry(entry);
        }

    }

}
