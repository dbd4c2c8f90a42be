using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads and acts on a battle card: the object BattleFactory.CreateCard builds, with its ArmyInfo,
/// SquadMember, CardInstanceComponent, Killable, Attacker, PowerSet and EffectSet. An empty slot's
/// card carries only ArmyInfo, SquadMember and EmptyComponent.
/// </summary>
public static class CardUtils
{
    public static bool IsEmpty(GameObject card)
    {
        return card == null || card.GetComponent<EmptyComponent>() != null;
    }

    /// <summary>
    /// Empty slots and destroyed cards are never alive.
    /// </summary>
    public static bool IsAlive(GameObject card)
    {
        if (card == null)
        {
            return false;
        }
        Killable killable = card.GetComponent<Killable>();
        return killable != null && killable.IsAlive();
    }

    public static bool IsWounded(GameObject card)
    {
        return card.GetComponent<Killable>().IsWounded();
    }

    /// <summary>
    /// Flags the card dead once its hp has run out; empty slots are skipped.
    /// </summary>
    public static void CheckRecentDeath(GameObject card)
    {
        Killable killable = card.GetComponent<Killable>();
        if (killable != null)
        {
            killable.CheckRecentDeath();
        }
    }

    public static int CurrentHP(this GameObject card)
    {
        return card.GetComponent<Killable>().hp;
    }

    public static BaseCardInstance GetCardInstance(GameObject card)
    {
        return card.GetComponent<CardInstanceComponent>().cardInstance;
    }

    public static CardPrototype GetPrototype(this GameObject card)
    {
        return GetCardInstance(card).GetPrototype();
    }

    public static string GetName(GameObject card)
    {
        return GetCardInstance(card).GetName();
    }

    /// <summary>
    /// Two card objects are the same card when they hold the same card instance, as a squad and its
    /// clone do.
    /// </summary>
    public static bool IsSameCard(GameObject card1, GameObject card2)
    {
        return !IsEmpty(card1) && !IsEmpty(card2) && GetCardInstance(card1) == GetCardInstance(card2);
    }

    public static ArmyType GetArmyType(GameObject card)
    {
        return card.GetComponent<ArmyInfo>().armyType;
    }

    public static GameObject Squad(GameObject card)
    {
        return card.GetComponent<SquadMember>().squad;
    }

    public static int SquadSlot(GameObject card)
    {
        return card.GetComponent<SquadMember>().slot;
    }

    public static bool InSquad(GameObject card, GameObject squad)
    {
        return Squad(card) == squad;
    }

    #region tags

    public static bool HasTag(GameObject card, string tag)
    {
        return GetPrototype(card).cardTags.Contains(tag);
    }

    /// <summary>
    /// False for a null or empty tag list.
    /// </summary>
    public static bool HasAnyTag(GameObject card, List<string> tags)
    {
        return tags != null && tags.Exists(tag => HasTag(card, tag));
    }

    /// <summary>
    /// The tags a dialog line can name to pick its speaker: the card's tags and its card base.
    /// </summary>
    public static List<string> GetSpeechTags(CardPrototype card)
    {
        List<string> tags = new List<string>(card.cardTags);
        tags.Add(card.cardBase);
        return tags;
    }

    #endregion

    #region stats

    public static int CurrentAttack(GameObject card)
    {
        return card.GetComponent<Attacker>().CurrentAttack();
    }

    public static float HitChance(GameObject card)
    {
        return card.GetComponent<Attacker>().HitChance();
    }

    public static float DodgeChance(GameObject card, List<string> powerTags)
    {
        return card.GetComponent<Attacker>().DodgeChance(powerTags);
    }

    public static int NumberOfAttacks(GameObject card)
    {
        return card.GetComponent<Attacker>().NumberOfAttacks();
    }

    /// <summary>
    /// False while the character is suppressed, which skips its turn.
    /// </summary>
    public static bool IsEnabled(GameObject card)
    {
        return card.GetComponent<Attacker>().GetCharacterEnabled();
    }

    #endregion

    #region powers

    public static BasePower FirstSpecialPower(GameObject card)
    {
        return card.GetComponent<PowerSet>().FirstSpecialPower();
    }

    public static BasePower FirstStandardPower(GameObject card)
    {
        return card.GetComponent<PowerSet>().FirstStandardPower();
    }

    /// <summary>
    /// The standard power the card's next standard attack will try first.
    /// </summary>
    public static BasePower GetActualStandardPower(GameObject card)
    {
        return card.GetComponent<PowerSet>().ActualStandardPower();
    }

    public static bool IsStandardPower(GameObject card, BasePower power)
    {
        return card.GetComponent<PowerSet>().IsStandardPower(power);
    }

    public static BasePower FindChargedSpecialPower(GameObject card, bool limitAvailable)
    {
        return card.GetComponent<PowerSet>().FindChargedSpecialPower(limitAvailable);
    }

    public static void SignalReadyPowers(GameObject card)
    {
        card.GetComponent<PowerSet>().SignalReadyPowers();
    }

    #endregion

    #region effects

    /// <summary>
    /// Runs the effect on the card's effect set: existing effects modify it, then it applies.
    /// </summary>
    public static void ExecuteEffectOn(GameObject card, BaseEffect effect)
    {
        card.GetComponent<EffectSet>().ExecuteEffect(effect);
    }

    public static bool HasEffect(GameObject card, Type effectType, PowerComponent.AttributeType attribute)
    {
        return card.GetComponent<EffectSet>().HasEffect(effectType, attribute);
    }

    /// <summary>
    /// Removes every effect of the type (and attribute, unless Invalid) from the card at once.
    /// </summary>
    public static void ForceRemoveEffect(GameObject card, Type effectType, PowerComponent.AttributeType attribute)
    {
        card.GetComponent<EffectSet>().RemoveEffects(effectType, attribute);
    }

    public static void ForceRemoveEffect(GameObject card, BaseEffect effect)
    {
        card.GetComponent<EffectSet>().RemoveEffect(effect);
    }

    #endregion

    #region targeting

    /// <summary>
    /// The card an effect has made this card attack (EffectForceTarget), the latest one first, or
    /// null.
    /// </summary>
    public static GameObject GetForcedTarget(GameObject card)
    {
        PriorityTargetComponent priority = card.GetComponent<PriorityTargetComponent>();
        return priority != null ? priority.GetLastTarget(PriorityTargetComponent.PriorityType.Forced) : null;
    }

    /// <summary>
    /// Whether an effect has made the actor avoid the target.
    /// </summary>
    public static bool IsAvoidedTarget(GameObject actor, GameObject target)
    {
        PriorityTargetComponent priority = actor.GetComponent<PriorityTargetComponent>();
        return priority != null && priority.HasTarget(target, PriorityTargetComponent.PriorityType.Avoided);
    }

    #endregion

    #region visuals and loot

    /// <summary>
    /// The portrait of a player card (PortraitManager links it through DollLink); null for cards
    /// shown as paper dolls.
    /// </summary>
    public static PortraitCardHandler GetPortraitCardHandler(GameObject card)
    {
        DollLink link = card.GetComponent<DollLink>();
        return link != null ? link.PaperDollInstance.GetComponentInChildren<PortraitCardHandler>() : null;
    }

    public static PortraitContainerHandler GetPortraitContainerHandler(GameObject card)
    {
        DollLink link = card.GetComponent<DollLink>();
        return link != null ? link.PaperDollInstance.GetComponentInChildren<PortraitContainerHandler>() : null;
    }

    /// <summary>
    /// Adds credits that the card drops when it is killed.
    /// </summary>
    public static void AddCreditReward(GameObject card, int credits)
    {
        LootDropCreditsProviderComponent loot = card.GetComponent<LootDropCreditsProviderComponent>();
        if (loot == null)
        {
            loot = card.AddComponent<LootDropCreditsProviderComponent>();
        }
        loot.AddCredits(credits);
    }

    #endregion
}
