using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InventoryManager : IPlayerData, IUpdateListener
{
    private bool _enableInventoryChecks;
    private int _maxId;
    private int _maxCards;
    private int _hardMaxCards;
    private int _maxParts;
    private int _hardMaxParts;
    private Dictionary<int, PlayerCardInstance> _cardDict = new Dictionary<int, PlayerCardInstance>();
    private SetContainer<PartsSet> _parts = new SetContainer<PartsSet>();
    private List<string> _seen = new List<string>();
    private List<string> _queuedSeen = new List<string>();

    public InventoryManager() { }

    public void LoadData(SimpleJSON.JSONNode data)
    {
        _maxCards = data["maxCards"].AsInt;
        _maxParts = data["maxParts"].AsInt;
        // The hard cap is the soft cap from the save scaled by a multiplier. For example, 100 with
        // a multiplier of 1.5 gives 150. It is worked out only here, so later calls to
        // ModifyMaxCards do not move it.
        _hardMaxCards = Mathf.FloorToInt(_maxCards * GameManager.DataManager.GetPropAsFloat("CardCapMultiplier", true));
        _hardMaxParts = Mathf.FloorToInt(_maxParts * GameManager.DataManager.GetPropAsFloat("PartCapMultiplier", true));

        LoadCards(data["cards"]["cards"]);
        LoadParts(data["parts"]["parts"]);
        LoadSeen(data["seen"]);

        // The part handlers are attached after loading, so adding the saved parts does not trigger
        // threshold checks.
        _parts.OnAdd += OnItemModified;
        _parts.OnRemove += OnItemModified;
    }


    private void LoadCards(SimpleJSON.JSONNode cardData)
    {
        // The highest saved id seeds id assignment, and new cards get the next value. With no
        // cards saved, the first id is 0.
        _maxId = -1;
        foreach (SimpleJSON.JSONNode node in cardData.Childs)
        {
            int id = node["id"].AsInt;
            // The max id counts even cards that are skipped for an unknown prototype, so their ids
            // are never reused.
            if (id > _maxId)
            {
                _maxId = id;
            }
            CardPrototype proto = GameManager.DataManager.GetCard(node["prototypeId"], false);
            if (proto == null)
            {
                GameManager.ReportingManager.LogError("[LoadCards] Invalid card: " + node["prototypeId"]);
                continue; // skip if the proto has been renamed/removed
            }
            PlayerCardInstance inst = new PlayerCardInstance(proto, node["xp"].AsInt, id);
            AddCard(inst);
        }
    }

    private void LoadParts(SimpleJSON.JSONNode partData)
    {
        foreach (SimpleJSON.JSONNode node in partData.Childs)
        {
            PartPrototype proto = GameManager.DataManager.GetPart(node["prototypeId"], false);
            if (proto == null)
            {
                GameManager.ReportingManager.LogError("[LoadParts] Invalid part: " + node["prototypeId"]);
                continue; // skip if the proto has been renamed/removed
            }

            PartsSet partsSet = new PartsSet(proto, node["quantity"].AsInt);
            _parts.Add(partsSet);
        }
    }

    private void LoadSeen(SimpleJSON.JSONNode seenData)
    {
        SimpleJSON.JSONArray arr = seenData.AsArray;
        foreach (SimpleJSON.JSONNode node in arr)
        {
            // Entries are appended with no duplicate check, so a repeated key in the save stays
            // repeated.
            _seen.Add(node);
        }
    }

    /**
     * package theis Inventory as 'AsData' (at some point we may want to seperate inventory into segments for cards and parts
     */
    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Only the soft limits are saved. The hard limits are recomputed from the multipliers when
        // loading.
        data["maxCards"] = SoftCardLimit;
        data["maxParts"] = SoftPartLimit;
        data["cards"] = CardsAsData();
        data["parts"] = PartsAsData();
        data["seen"] = _seen;
        return data;
    }

    /**
     * Package these Cards  as Data
     */
    public object CardsAsData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        List<PlayerCardInstance> cards = GetCards();
        for (int i = 0; i < cards.Count; i++)
        {
            dict.Add(cards[i].GetId().ToString(), cards[i].AsData());
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["cards"] = dict;
        return data;
    }

    /**
     * Package these Parts as Data
     */
    public object PartsAsData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        List<PartsSet> parts = Parts().GetAll();
        for (int i = 0; i < parts.Count; i++)
        {
            // Parts are keyed by prototype id, so each prototype must appear in only one set or
            // Add will throw.
            dict.Add(parts[i].GetPrototypeId().ToString(), parts[i].AsData());
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["parts"] = dict;
        return data;
    }

    private void OnItemModified()
    {
        _enableInventoryChecks = true;
    }

    /// Cards

    public int CardCount()
    {
        return _cardDict.Count;
    }

    /// Return all cards in player's inventory
    public List<PlayerCardInstance> GetCards()
    {
        return _cardDict.Values.ToList();
    }

    /// Return all cards in player's inventory of the given ID
    public List<PlayerCardInstance> GetCardsByProto(string protoId)
    {
        return GetCards().FindAll(obj => obj.GetPrototypeId() == protoId);
    }

    /// Returns card instance with matching ID, or null if no match
    public PlayerCardInstance GetCardById(int cardId)
    {
        // -1 means that no id has been assigned.
        return cardId == -1 || !_cardDict.ContainsKey(cardId) ? null : _cardDict[cardId];
    }

    /// Parts

    // return a searchable dictionary of parts in the player's inventory
    public SetContainer<PartsSet> Parts()
    {
        return _parts;
    }

    /// add a card to the player's inventory
    public void AddCard(PlayerCardInstance cardInst)
    {
        // An id is assigned before the duplicate check, so a new card uses up an id even if it is
        // rejected.
        RegisterCard(cardInst);
        if (_cardDict.ContainsKey(cardInst.Id))
        {
            // A duplicate id is treated as unrecoverable, and the card is not added.
            GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("Invalid Card", string.Format("[InventoryManager] Cannot add {0}: Already posseses a card with ID {1}", cardInst.GetPrototypeId(), cardInst.Id.ToString())));
            return;
        }

        _cardDict.Add(cardInst.Id, cardInst);
        OnItemModified();
    }

    /// Assign a card id to a card instance
    public void RegisterCard(PlayerCardInstance cardInst)
    {
        if (cardInst.Id == -1)
        {
            cardInst.SetID(++_maxId);
        }
    }

    /// remove a card from the player's inventory
    public void RemoveCard(PlayerCardInstance cardInst)
    {
        _cardDict.Remove(cardInst.Id);
        OnItemModified();
    }

    public bool CanDestroyCards(List<PlayerCardInstance> cardList, bool notify = true)
    {
        bool canDestroy = true;
        // The cards are collected by base, so several cards of one base are checked only once.
        HashSet<CardBasePrototype> usedBases = new HashSet<CardBasePrototype>();
        foreach (PlayerCardInstance inst in cardList)
        {
            if (inst != null)
            {
                usedBases.Add(GameManager.DataManager.GetCardBase(inst.CardBase, true));
            }
        }

        List<PlayerCardInstance> invList = GetCards();
        foreach (CardBasePrototype cardBaseProto in usedBases)
        {
            if (cardBaseProto != null)
            {
                // A soulbound base can be destroyed only if at least one owned card of that base
                // is outside the list, so the player always keeps one.
                if (cardBaseProto.soulbound == true)
                {
                    canDestroy = false;
                    foreach (BaseCardInstance baseInv in invList)
                    {
                        PlayerCardInstance invCard = baseInv as PlayerCardInstance;
                        if (invCard != null && invCard.CardBase == cardBaseProto.id)
                        {
                            // The match is by reference, so the card must be the same instance
                            // that is held in the inventory.
                            if (cardList.Find(x => x == invCard) == null)
                            {
                                canDestroy = true;
                                break;
                            }
                        }
                    }
                    if (canDestroy == false)
                    {
                        if (notify == true)
                        {
                            // generic popup to say card can't be destroyed as all instances of it are used
                            SoulboundWarningDialog warning = GameManager.DialogManager.ForceDialog<SoulboundWarningDialog>(null);
                            warning.cardName = GameManager.TextManager.GetText(cardBaseProto.name, true);
                        }
                        // The method stops at the first blocked base, so at most one warning
                        // dialog is shown.
                        return false;
                    }
                }
            }
        }
        return canDestroy;
    }

    /// get the number of cards in inventory that haven't been marked as seen
    public int UnseenCards()
    {
        int count = 0;
        foreach (PlayerCardInstance inst in _cardDict.Values)
        {
            if (!CheckSeen(inst))
            {
                count++;
            }
        }
        return count;
    }

    /// get the number of parts in inventory that haven't been marked as seen
    public int UnseenParts()
    {
        int count = 0;
        foreach (PartsSet set in Parts().GetAll())
        {
            if (!CheckSeen(set))
            {
                // Parts count by quantity, so one unseen set of 5 adds 5.
                count += set.GetQuantity();
            }
        }
        return count;
    }

    /// check whether an inventory item has been marked as seen
    public bool CheckSeen(IInventoryItem item)
    {
        return _seen.Contains(item.SeenKey());
    }

    /// mark an inventory item as seen
    public void UpdateSeen(IInventoryItem item)
    {
        // A key is queued only the first time it is seen. The queue is sent and cleared in
        // OnUpdate.
        if (!CheckSeen(item))
        {
            _seen.Add(item.SeenKey());
            _queuedSeen.Add(item.SeenKey());
        }
    }

    /// get the current total number of cards in the player's inventory
    public int GetCurrentCardCount
    {
        get { return _cardDict.Count; }
    }

    /// get the current soft maximum number of cards in the player's inventory
    // "soft" max is a number before which the player can always retrieve cards
    // when a number of cards are retrieved that would send the player over the soft
    // limit, the outstanding cards will be stored in the persistence limbo space
    public int SoftCardLimit
    {
        get { return _maxCards; }
    }

    /// get the number of cards the player has over the soft max
    public int OverCardLimit
    {
        get { return Mathf.Max(0, GetCurrentCardCount - SoftCardLimit); }
    }

    /// get the hard maximum number of cards in the player's inventory
    // "hard" max is a number after which no more cards can be retrieved
    public int HardCardLimit
    {
        get { return _hardMaxCards; }
    }

    /// get the current number of parts in the player's inventory
    public int GetCurrentPartCount
    {
        get { return _parts.GetCurrentCount(); }
    }

    /// get the current soft maximum number of parts in the player's inventory
    // "soft" max is a number before which the player can always retrieve parts
    // when a number of parts are retrieved that would send the player over the soft
    // limit, the outstanding parts will be stored in the persistence limbo space
    public int SoftPartLimit
    {
        get { return _maxParts; }
    }

    /// get the number of parts the player has over the soft max
    public int OverPartLimit
    {
        get { return Mathf.Max(0, GetCurrentPartCount - SoftPartLimit); }
    }

    /// get the hard maximum number of parts in the player's inventory
    // "hard" max is a number after which no more parts can be retrieved
    public int HardPartLimit
    {
        get { return _hardMaxParts; }
    }

    /// Apply a change to the max number of cards allowed in the player's inventory
    /// @param   delta   How much to apply (as a positive or negative value).
    public void ModifyMaxCards(int delta)
    {
        _maxCards += delta;
        OnItemModified();
    }

    /// Apply a change to the max number of parts allowed in the player's inventory
    /// @param   delta   How much to apply (as a positive or negative value).
    public void ModifyMaxParts(int delta)
    {
        _maxParts += delta;
        OnItemModified();
    }

    /// Check if the player can add slots, and if not, push a notice to screen
    public bool CheckAllowedExpansion(SpaceType spaceType, bool alert = false, OnCompleteDelegate onComplete = null)
    {
        string propName = (spaceType == SpaceType.Card ? "CardSlotExpansionCap" : "PartSlotExpansionCap");
        int cap = GameManager.DataManager.GetPropAsInt(propName, true);
        int playerLimit = (spaceType == SpaceType.Card ? SoftCardLimit : SoftPartLimit);
        // The cap applies to the soft limit. Reaching it always shows the dialog, whatever alert
        // is set to.
        if (playerLimit >= cap)
        {
            SpaceMaxedOutDialog dia = GameManager.DialogManager.ForceDialog<SpaceMaxedOutDialog>(null);
            dia.SetType(spaceType);
            dia.OnComplete = onComplete;
            return false;
        }
        return true;
    }

    public void PerformSimpleTraining(ITrainable trainable, ITrainingConsumable consumable, TransactionCompleteDelegate completeDelegate = null)
    {
        // A card cannot be trained using itself.
        Assert.Test(trainable != consumable, "Assert Failed");

        CardTrainingComparatorCollection comparatorCollection = new CardTrainingComparatorCollection(trainable);
        comparatorCollection.AddComparator(new CardTrainingComparator(trainable, consumable));

        PerformTraining(comparatorCollection, completeDelegate);
    }

    public void PerformTraining(CardTrainingComparatorCollection comparatorCollection, TransactionCompleteDelegate completeDelegate = null)
    {
        CardTrainingTransaction transaction = new CardTrainingTransaction(comparatorCollection);
        transaction.OnClientComplete = completeDelegate;
        GameManager.TransactionManager.QueueTransaction(transaction);
    }

    public void OnUpdate()
    {
        if (_queuedSeen.Count > 0)
        {
            // The transaction is given the list and then the list is cleared. This is correct only
            // if the transaction copies it.
            GameManager.TransactionManager.QueueTransaction(new MarkItemsAsSeenTransaction(_queuedSeen));
            _queuedSeen.Clear();
            // buys a little time before enabling checks
            _enableInventoryChecks = true;
        }

        // All changes made in one frame are combined into a single pair of threshold and
        // notification events.
        if (_enableInventoryChecks)
        {
            _enableInventoryChecks = false;
            GameManager.EventManager.QueueEvent(new CheckThresholdEvent());
            GameManager.EventManager.QueueEvent(new NotifUpdatedEvent());
        }
    }

}
