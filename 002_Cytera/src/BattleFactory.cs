/*
 * Builds the GameObject hierarchy for a battle: an army object under the battle manager, a squad
 * object under it, and exactly MAX_SQUAD_CARDS card objects per squad. A null card instance
 * becomes an empty placeholder, and a filled one gets combat components and powers instantiated
 * from cached prefabs. Squads can come from a player squad instance, from a prototype whose cards
 * are stepped up by the static encounter level, or from an existing squad object. The encounter
 * level is shared static state, so it must be set before prototype squads are built. NPC armies
 * get only a squad manager here and are populated later through the data provider.
 */
using System;
using UnityEngine;
using Cytera.Core;

public class BattleFactory
{
    const int MAX_SQUAD_CARDS = 5;

	#region encounter level

    /// <summary>
    /// Static and shared by every battle; BaseBattleContext.Init resets it to 0, and contexts may
    /// raise it afterwards.
    /// </summary>
    static int _encounterLevel;

    public static int EncounterLevel
    {
        get { return _encounterLevel; }
    }

    public static void SetEncounterLevel(int level)
    {
        // Logs and stores only when the level actually changes.
        if (level != _encounterLevel)
        {
            GameLog.Log("[BattleFactory] Setting difficulty to " + level, "BATTLE");
            _encounterLevel = level;
        }
    }
    #endregion

    public static GameObject CreatePlayerArmy(SquadInstance squadInst)
    {
        Assert.Test(squadInst != null);

        // The army gets one current squad built from the instance, and PlayerSquadManager is added
        // after that squad exists.
        GameObject armyObj = CreateNewArmy(squadInst.GetName(), ArmyType.PLAYER);
        ArmyComponent armyComp = armyObj.GetComponent<ArmyComponent>();

        GameObject currentSquadObj = CreateSquad(armyObj, squadInst, ArmyType.PLAYER);
        armyComp.SetCurrentSquad(currentSquadObj);

        // add manager to deal with card phase requests
        armyObj.AddComponent<PlayerSquadManager>();

        return armyObj;
    }

    public static GameObject CreatePlayerTestArmy(SquadPrototype squadProto)
    {
        Assert.Test(squadProto != null);

        GameObject armyObj = CreateNewArmy("TEST", ArmyType.PLAYER);
        ArmyComponent armyComp = armyObj.GetComponent<ArmyComponent>();

        // applyEL is false, so test squads keep their cards' own start levels whatever the
        // encounter level is.
        GameObject currentSquadObj = CreateSquad(armyObj, squadProto, ArmyType.PLAYER, false);
        armyComp.SetCurrentSquad(currentSquadObj);

        // add manager to deal with card phase requests
        armyObj.AddComponent<PlayerSquadManager>();

        return armyObj;
    }

    public static GameObject CreateNPCArmy(string name, IBattleDataProvider dataProvider)
    {
        GameObject armyObj = CreateNewArmy(name, ArmyType.NPC);

        // create squads, but do not populate until told to.
        armyObj.AddComponent<PrototypeSquadManager>().Init(dataProvider);
        // The provider receives the army as parent so it can attach the squads it creates later.
        dataProvider.SetParent(armyObj, ArmyType.NPC);

        return armyObj;
    }

    protected static GameObject CreateNewArmy(string name, ArmyType armyType)
    {
        GameObject armyObj = new GameObject("Army_" + armyType + "_" + name);
        // Requires BattleManager.Instance to exist, since every army is parented to it.
        armyObj.transform.parent = BattleManager.Instance.gameObject.transform;

        armyObj.AddComponent<ArmyInfo>().Init(armyType);
        armyObj.AddComponent<ArmyComponent>();

        AIActor aIActor = armyObj.AddComponent<AIActor>();
        // Only NPC armies are AI-driven; player armies get an AIActor with AI switched off.
        aIActor.SetAI(armyType == ArmyType.NPC);

        return armyObj;
    }

    public static GameObject CreateSquad(GameObject parent, SquadInstance squadInst, ArmyType armyType)
    {
        BaseCardInstance[] cardInstances = new BaseCardInstance[MAX_SQUAD_CARDS];

        int i = 0;
        // Non-null cards are packed into the front of the array in order; the remaining entries
        // stay null and become empty slots.
        foreach(BaseCardInstance cardinst in squadInst.GetCards()) 
        {
            if(cardinst != null) 
            {
                cardInstances[i++] = cardinst; 
            }
        }

        return CreateNewSquad(parent, squadInst.GetName(), cardInstances, armyType);
    }

    public static GameObject CreateSquad(GameObject parent, SquadPrototype squadProto, ArmyType armyType, bool applyEL = true)
    {
        BaseCardInstance[] cardInstances = new BaseCardInstance[MAX_SQUAD_CARDS];

        // step up squad if encounter level is greater than squad's.
        int elOffset = 0;
        // Stepping up needs an encounter level above the squad's base and at least one filled
        // slot, which also keeps the division below from dividing by zero.
        if (applyEL && _encounterLevel > squadProto.baseEL && squadProto.FilledSlots() > 0)
        {
            // The excess is split evenly across filled slots with integer division: encounter
            // level 9, base 2 and 3 filled slots give 7 / 3 = 2 levels added to each card.
            elOffset = Mathf.FloorToInt((_encounterLevel - squadProto.baseEL) / squadProto.FilledSlots());
        }

        int i = 0;
        foreach(SquadCardPrototype cardProto in squadProto.slots)
        {
            if(cardProto != null) 
            {
                int cardEL = cardProto.startEL + elOffset;
                // A card whose stepped level is zero or below is left out, and its slot ends up
                // empty.
                if (cardEL > 0)
                {
                    CardPrototype finalProto = GetEncounterCard(cardProto.id, cardProto.startEL + elOffset);
                    cardInstances[i++] = new NPCCardInstance(finalProto, cardProto.level);
                }
            }
        }

        return CreateNewSquad(parent, squadProto.id, cardInstances, armyType);
    }

    public static GameObject CloneSquad(GameObject parent, string name, GameObject squad)
    {
        BaseCardInstance[] cardInstances = new BaseCardInstance[MAX_SQUAD_CARDS];
        
        SquadComponent squadComp = squad.GetComponent<SquadComponent>();

        int i = 0;
        // Only non-empty slots are copied, so the clone's cards are compacted to the front; the
        // new squad keeps the source squad's army type.
        foreach(GameObject card in squadComp.Slots())
        {
            if (!CardUtils.IsEmpty(card))
            {
                BaseCardInstance cardInst = CardUtils.GetCardInstance(card);
                cardInstances[i++] = cardInst;

            }
        }
        return CreateNewSquad(parent, name, cardInstances, squad.GetArmyType());
    }

    /// <summary>
    /// Recursively grab encounter cards.
    /// </summary>
    /// <returns>The encounter card.</returns>
    /// <param name="cardId">Card identifier.</param>
    /// <param name="elOffset">El offset.</param>
    static CardPrototype GetEncounterCard(string cardId, int elOffset)
    {
        // Follows the evolution chain while the remaining offset exceeds the current card's
        // evolution threshold. For example, offset 5 on a card with evolutionEL 3 moves to its
        // evolution with 2 left, and stops there if that card's evolutionEL is 2 or more.
        CardPrototype card = GameManager.DataManager.GetCard(cardId);
        if (elOffset > card.evolutionEL && card.evolutionResult != null)
        {
            card = GetEncounterCard(card.evolutionResult, elOffset - card.evolutionEL);
        }
        return card;
    }

    static GameObject CreateNewSquad(GameObject parent, string name, BaseCardInstance[] cardInstances, ArmyType armyType)
    {
        Assert.Test(cardInstances.Length == MAX_SQUAD_CARDS);

        GameObject squadObj = new GameObject("Squad_" + name);
        squadObj.transform.parent = parent.transform;

        squadObj.AddComponent<ArmyInfo>().Init(armyType);

        GameObject[] cards = new GameObject[MAX_SQUAD_CARDS];
        // Every slot gets a card object and a SquadMember recording its index, whether or not it
        // holds a card.
        for (int iter = 0; iter < MAX_SQUAD_CARDS; ++iter)
        {
            GameObject card = CreateCard(squadObj, cardInstances[iter], armyType, iter);
            card.AddComponent<SquadMember>().Init(squadObj, iter);
            cards[iter] = card;
        }

        squadObj.AddComponent<SquadComponent>().Init(squadObj, cards);

        return squadObj;
    }

    public static GameObject CreateCard(GameObject parent,
        BaseCardInstance cardInstance, ArmyType armyType, int slot)
    {
        GameObject cardObj = new GameObject("Card" + slot + "_" +
            (cardInstance == null ? "Empty" : cardInstance.GetPrototypeId()));
        cardObj.transform.parent = parent.transform;

        cardObj.AddComponent<ArmyInfo>().Init(armyType);

        // Null instances become placeholder cards with only ArmyInfo and EmptyComponent.
        if (cardInstance == null)
        {
            cardObj.AddComponent<EmptyComponent>();
        }
        else
        {
            CardPrototype cardProto = cardInstance.GetPrototype();

            cardObj.AddComponent<Attacker>();
            cardObj.AddComponent<Killable>().Init(cardInstance.HP);
            cardObj.AddComponent<CardInstanceComponent>().Init(cardInstance);

            // new power containers and set
            cardObj.AddComponent<EffectSet>();
            PowerSet powerSet = cardObj.AddComponent<PowerSet>();

            // walk each power, making power data drive t3h poweerz!1!!1/
            foreach (string powerId in cardProto.standardAttacks)
            {
                PowerPrototype powProto = GameManager.DataManager.GetPower(powerId);
                BasePower power = CreatePower(cardObj, powProto);
                // Powers whose prototype has no function or no cached prefab come back null and
                // are skipped.
                if (power != null)
                {
                    powerSet.AddPower(power, PowerSet.PowerType.StandardPower);
                }
            }
            foreach (string powerId in cardProto.activePowers)
            {
                PowerPrototype powerCopy = GameManager.DataManager.GetPower(powerId);
                BasePower power = CreatePower(cardObj, powerCopy);
                if (power != null)
                {
                    powerSet.AddPower(power, PowerSet.PowerType.SpecialPower);
                }
            }
            foreach (string passiveId in cardProto.passivePowers)
            {
                PowerPrototype powerCopy = GameManager.DataManager.GetPower(passiveId);
                BasePower power = CreatePower(cardObj, powerCopy);
                // Each passive power that is created also registers the card with the turn manager
                // as preemptive.
                if (power != null)
                {
                    powerSet.AddPower(power, PowerSet.PowerType.PassivePower);
                    // add to turn manager to request turn -1
                    BattleManager.Instance.GetTurnManager().AddPreemptiveCard(cardObj);
                }
            }
        }

        return cardObj;
    }

    public static BasePower CreatePower(GameObject owner, PowerPrototype prototype)
    {
        // Returns null when the prototype names no power function or the cache has no prefab for
        // it.
        if (!String.IsNullOrEmpty(prototype.powerFunction))
        {
            // get known script from cache.
            GameObject powerPrefab = GameManager.PowerPrefabCache.GetPowerPrefab(prototype.powerFunction);

            if (powerPrefab != null)
            {

                // instantiate instance as child of card
                GameObject powerObj = (GameObject)UnityEngine.Object.Instantiate(powerPrefab);
                powerObj.name = prototype.powerFunction;
                powerObj.transform.parent = owner.transform;

                // The prefab is expected to carry a PowerContainer, which is initialized with the
                // prototype and the owning card.
                PowerContainer power = powerObj.GetComponent<PowerContainer>();
                power.Initialize(prototype, owner);
                return power;
            }

            return null;
        }
        return null;
    }
}
