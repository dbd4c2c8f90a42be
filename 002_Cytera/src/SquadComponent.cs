/*
 * Holds the cards of one squad in fixed slots and manages their lifetime. It finds the leader by
 * encounter level, swaps cards into slots, counts occupied slots and runs death checks on every
 * slot. Once per squad, it queues the events that activate the wave and each card. Init must run
 * before Start, and destroying the component destroys every slotted card.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class SquadComponent : MonoBehaviour
{
    public GameObject squad;
    private bool activated;
    private bool initialized;
    /// <summary>
    /// Replaced by the caller's array in Init. Loops index up to MAX_SQUAD_SIZE, so the array needs
    /// at least that many entries.
    /// </summary>
    protected GameObject[] slots = new GameObject[BattleConstants.MAX_SQUAD_SIZE];

    public void Init(GameObject squad, GameObject[] cards)
    {
        this.initialized = true;
        this.squad = squad;
        // Stores the caller's array itself, so later changes made by either side are shared.
        this.slots = cards;
    }

    private void Start()
    {
        if (!this.initialized)
        {
            throw new ApplicationException("started prior to being initialized!");
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < BattleConstants.MAX_SQUAD_SIZE; i++)
        {
            UnityEngine.Object.Destroy( this.slots[i]);
            this.slots[i] = null;
        }
    }

    public GameObject[] Slots()
    {
        return this.slots;
    }

    public GameObject GetCardAt(int slot)
    {
        this.AssertValidSlot(slot);
        return this.slots[slot];
    }

    public GameObject GetLeader(bool checkAlive=false)
    {
        int encounterLevel = 0;
        GameObject leader = null;

        // The strict comparison keeps the first slot on ties: levels 2, 5, 5 pick the first 5.
        // Cards at level 0 or below are never chosen, so an all-such squad gives null.
        foreach (GameObject slotCard in this.slots)
        {
            if (CardUtils.IsEmpty(slotCard) || (checkAlive && !CardUtils.IsAlive(slotCard)))
            {
                continue;
            }

            BaseCardInstance card = CardUtils.GetCardInstance(slotCard);
            if (card.EncounterLevel > encounterLevel)
            {
                leader = slotCard;
                encounterLevel = card.EncounterLevel;
            }
        }
        return leader;
    }

    public void ReplaceCardAt(GameObject card, int slot)
    {
        // The old card is destroyed, and the new one gets a SquadMember pointing at this squad and
        // slot before the activation events are queued.
        GameObject previous = this.slots[slot];
        UnityEngine.Object.Destroy( previous);
        this.slots[slot] = card;
        card.AddComponent<SquadMember>().Init( this.gameObject, slot);
        BattleHelper.BattleEventManager.QueueEvent(new ActivateWaveEvent( this.gameObject));
        BattleHelper.BattleEventManager.QueueEvent(new ActivateCardEvent(card, slot));
    }

    public bool HasActivated()
    {
        return this.activated;
    }

    public int SquadCount()
    {
        int num = 0;
        foreach (GameObject slotCard in this.slots)
        {
            if (!CardUtils.IsEmpty(slotCard))
            {
                num++;
            }
        }

        return num;
    }

    public void CheckRecentDeath()
    {
        foreach (GameObject slotCard in this.slots)
        {
            CardUtils.CheckRecentDeath(slotCard);
        }
    }

    public void ActivateWave()
    {
        // The assert reports a second call, and the guard makes that call queue nothing.
        Assert.Test(!this.activated, "Squad already activated");
        if (!this.activated)
        {
            this.activated = true;
            BattleHelper.BattleEventManager.QueueEvent(new ActivateWaveEvent( this.gameObject));
            for (int i = 0; i < BattleConstants.MAX_SQUAD_SIZE; i++)
            {
                GameObject slotCard = this.slots[i];
                if (!CardUtils.IsEmpty(slotCard))
                {
                    BattleHelper.BattleEventManager.QueueEvent(new ActivateCardEvent(slotCard, i));
                }
            }
        }
    }

    private void AssertValidSlot(int slot)
    {
        Assert.Test(slot >= 0, "Assert Failed");
        Assert.Test(slot < BattleConstants.MAX_SQUAD_SIZE, "Assert Failed");
    }
}
