/*
 * Holds one squad as a fixed array of card ids, where -1 marks an empty slot; only the first
 * MaxSquadSlots slots are usable. Cards are resolved through the inventory by id whenever needed,
 * so the squad stores no card objects. Every edit goes through ClearSlot or AddCardToSlot, which
 * log analytics and mark the squad dirty. Dirtiness is tracked only after Activate, and
 * SaveIfDirty then turns it into an update event and a queued save transaction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cytera.MobileNetwork;

public class SquadInstance : IPlayerData
{
    private string _name;

    private bool _active;
    /// <summary>
    /// Set only by MarkDirty while active; Activate and SaveIfDirty both reset it.
    /// </summary>
    private bool _dirty;

    /// <summary>
    /// Sized to the maximum squad size, while ValidSlot limits use to the player's current slot
    /// count.
    /// </summary>
    protected int[] _slots = new int[BattleConstants.MAX_SQUAD_SIZE];

    public SquadInstance(string name)
    {
        _name = name;
        _dirty = false;
        _active = false;

        // Passing false keeps the initial clear from marking the squad dirty.
        Clear(false);
    }

    // Returns data for squad
    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data["name"] = _name;
        data["slots"] = GetSlotData();

        return data;
    }

    public void Activate()
    {
        _dirty = false;
        _active = true;
    }

    public int[] GetSlotData()
    {
        return _slots;
    }

    public string GetName()
    {
        return _name;
    }

    // Changes name - current or saved
    public void SetName(string name)
    {
        _name = name;
    }

    // Returns cards for variabe size squads
    public virtual BaseCardInstance[] GetCards()
    {
        // Returns one entry per array slot, with null for empty slots and for ids the inventory no
        // longer holds.
        BaseCardInstance[] cards = new BaseCardInstance[_slots.Count()];
        for (int i = 0; i < _slots.Count(); i++)
        {
            cards[i] = GameManager.Player.InventoryManager().GetCardById(_slots[i]);
        }

        return cards;
    }

    public int GetEncounterLevel()
    {
        int encounterLevel = 0;
        // Empty slots and unresolved cards add nothing, so an empty squad gives 0.
        foreach (BaseCardInstance card in GetCards())
        {
            if (card != null)
            {
                encounterLevel += card.EncounterLevel;
            }
        }

        return encounterLevel;
    }

    public int FilledCards()
    {
        int filled = 0;

        foreach (int slot in _slots)
        {
            if (slot != -1)
            {
                filled++;
            }
        }

        return filled;
    }

    public bool IsFull()
    {
        // Compares against the player's slot limit, not the array length.
        return (FilledCards() == GameManager.Player.MaxSquadSlots); ;
    }

    // Finds card duplicate with at least one unique
    public BaseCardInstance FindUniqueDupe()
    {
        foreach (BaseCardInstance card in GetCards())
        {
            // Only cards whose prototype is marked unique start a search, and the match returned
            // is the other card, not the unique one.
            if (card != null && card.GetPrototype().unique)
            {
                BaseCardInstance uniqueDupe = FindDupeOf(card);
                if (uniqueDupe != null)
                {
                    return uniqueDupe;
                }
            }
        }

        return null;
    }

    public BaseCardInstance FindDupeOf(BaseCardInstance card)
    {
        return System.Array.Find(GetCards(), delegate(BaseCardInstance obj)
        {
            // A duplicate is a different card id with the same cardBase. The card passed in is
            // never matched against itself.
            return obj != null
               && card.Id != obj.Id
               && card.GetPrototype().cardBase == obj.GetPrototype().cardBase;
        });
    }

    // Removes cards from squad
    public void Clear(bool save = true)
    {
        // Clears every array slot, including those past the player's current limit.
        for (int i = 0; i < _slots.Count(); i++)
        {
            _slots[i] = -1;
        }

        if (save)
        {
            MarkDirty();
        }
    }

    public void RemoveCard(BaseCardInstance card, bool pack = true)
    {
        if (card != null)
        {
            // A card that is not in the squad gives -1, which fails ValidSlot, so the call then
            // does nothing.
            int slot = GetCurrentCardSlot(card);
            if (ValidSlot(slot))
            {
                ClearSlot(slot);

                if (pack)
                {
                    PackSlots();
                }
            }
        }
    }

    // Used after removing cards to repack squad farthest forward
    public void PackSlots()
    {
        // Shifts cards left into the earliest gap while keeping their order. For example,
        // [5,-1,-1,7,9] becomes [5,7,9,-1,-1].
        int empty = -1;
        for (int i = 0; i < _slots.Count(); i++)
        {
            if (_slots[i] == -1)
            {
                if (empty == -1)
                {
                    empty = i;
                }
                continue;
            }

            if (empty != -1)
            {
                _slots[empty] = _slots[i];
                ClearSlot(i);
                // Resets the scan so it resumes just after the slot that was filled; the slot that
                // was vacated is found again as a gap.
                i = empty;
                empty = -1;
            }
        }
    }

    public void ClearSlot(int slot)
    {
        if (ValidSlot(slot))
        {
            // ClearSlot logs a removal for whatever card the slot held, including cards that
            // PackSlots only moves.
            BaseCardInstance c = GameManager.Player.InventoryManager().GetCardById(_slots[slot]);
            if (c != null)
            {
                GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_REMOVE, c.GetPrototypeId(), c.GetTier().id);
            }
            _slots[slot] = -1;
            MarkDirty();
        }
    }

    // Adds cards to squad in slot order
    public void AddCard(BaseCardInstance card)
    {
        // Throws for a card with id -1 before anything else is checked.
        CheckValidCard(card);

        if (!ContainsCard(card))
        {
            for (int i = 0; i < _slots.Count(); i++)
            {
                // Fills the first empty usable slot; when none is free the card is quietly not
                // added.
                if (_slots[i] == -1 && ValidSlot(i))
                {
                    AddCardToSlot(card, i);
                    break;
                }
            }
        }
    }

    // Adds card to specific slot (index)
    public void AddCardToSlot(BaseCardInstance card, int slot)
    {
        CheckValidCard(card);

        // Nothing happens for an out-of-range slot or a card already in the squad.
        if (ValidSlot(slot) && !ContainsCard(card))
        {
            _slots[slot] = card.GetId();
            MarkDirty();
            GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_ADD, card.GetPrototypeId(), card.GetTier().id);
        }
    }

    public void SwapCards(BaseCardInstance squadCard, BaseCardInstance reserveCard)
    {
        if (ContainsCard(squadCard) && !ContainsCard(reserveCard))
        {
            int slot = GetCurrentCardSlot(squadCard);
            // pack is false, so the vacated slot stays in place for the reserve card.
            RemoveCard(squadCard, false);
            AddCardToSlot(reserveCard, slot);
        }
    }

    public void ExchangeSlots(BaseCardInstance first, BaseCardInstance second)
    {
        if (ContainsCard(first) && ContainsCard(second))
        {
            int slotA = GetCurrentCardSlot(first);
            int slotB = GetCurrentCardSlot(second);

            // Both slots are cleared first, because otherwise the ContainsCard checks inside
            // AddCardToSlot would refuse both moves.
            ClearSlot(slotA);
            ClearSlot(slotB);

            AddCardToSlot(first, slotB);
            AddCardToSlot(second, slotA);
        }
    }

    public void MoveCard(BaseCardInstance card, int toSlot)
    {
        // When the card is not in the squad, GetCurrentCardSlot gives -1 and ClearSlot ignores it.
        ClearSlot(GetCurrentCardSlot(card));
        AddCardToSlot(card, toSlot);
    }

    public int GetCurrentCardSlot(BaseCardInstance card)
    {
        if (card.GetId() == -1)
        {
            return -1;
        }

        return System.Array.IndexOf(_slots, card.GetId());
    }

    public bool ContainsCard(BaseCardInstance card)
    {
        CheckValidCard(card);
        // The lower bound of this array is 0, so any found index counts as contained and -1 does
        // not.
        return System.Array.IndexOf(_slots, card.GetId()) >= _slots.GetLowerBound(0);
    }

    // Checks for valid slot
    protected virtual bool ValidSlot(int slot)
    {
        // Measured against the player's current slot count, so slots past it are unusable even
        // though the array holds them.
        return (slot >= 0 && slot < GameManager.Player.MaxSquadSlots);
    }

    // Checks for valid card
    private void CheckValidCard(BaseCardInstance card)
    {
        if (card.GetId() == -1)
        {
            throw new System.ApplicationException("[SquadInstance] Card with invalid ID added to squad");
        }
    }

    // Checks for not in squad card
    public void EvaluateSquadContent()
    {
        // Drops ids whose cards the inventory no longer has. These slots are written directly, so
        // no analytics removal is logged.
        bool changed = false;
        for (int i = 0; i < _slots.Count(); i++)
        {
            if (_slots[i] != -1)
            {
                BaseCardInstance c = GameManager.Player.InventoryManager().GetCardById(_slots[i]);
                if (c == null)
                {
                    changed = true;
                    _slots[i] = -1;
                }
			}
        }

        if (changed)
        {
			MarkDirty();
        }
    }

	protected void MarkDirty()
	{
        // Edits made before Activate, for example while loading, leave the squad clean.
        if (_active)
        {
            _dirty = true;
        }
	}

	// Fires event and queues transaction to save 
	public void SaveIfDirty()
	{
		if (_active && _dirty)
		{
			// Reset before queuing, so a repeat call queues only one save until the squad is
			// edited again.
			_dirty = false;
			GameManager.EventManager.QueueEvent(new SquadUpdatedEvent());
			GameManager.TransactionManager.QueueTransaction(new SaveSquadTransaction());
		}
	}
}
