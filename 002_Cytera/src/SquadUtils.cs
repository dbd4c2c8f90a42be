using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads and acts on a battle squad: the object BattleFactory builds with an ArmyInfo and a
/// SquadComponent holding five card slots, empty ones included.
/// </summary>
public static class SquadUtils
{
    public static ArmyType GetArmyType(this GameObject squad)
    {
        return squad.GetComponent<ArmyInfo>().armyType;
    }

    public static GameObject GetCardAt(GameObject squad, int slot)
    {
        return squad.GetComponent<SquadComponent>().GetCardAt(slot);
    }

    /// <summary>
    /// The cards in slot order, dead ones included and empty slots left out.
    /// </summary>
    public static List<GameObject> GetAllMembers(GameObject squad)
    {
        List<GameObject> members = new List<GameObject>();
        foreach (GameObject card in squad.GetComponent<SquadComponent>().Slots())
        {
            if (!CardUtils.IsEmpty(card))
            {
                members.Add(card);
            }
        }
        return members;
    }

    /// <summary>
    /// The living cards in slot order, as a new list the caller may change.
    /// </summary>
    public static List<GameObject> GetLivingMembers(GameObject squad)
    {
        return GetAllMembers(squad).FindAll(CardUtils.IsAlive);
    }

    public static int GetLivingCount(GameObject squad)
    {
        return GetLivingMembers(squad).Count;
    }

    /// <summary>
    /// The cards that have been knocked out.
    /// </summary>
    public static int GetUnconciousCount(GameObject squad)
    {
        return GetAllMembers(squad).Count - GetLivingCount(squad);
    }

    /// <summary>
    /// A squad lives while any of its cards does.
    /// </summary>
    public static bool IsAlive(GameObject squad)
    {
        return GetLivingCount(squad) > 0;
    }

    /// <summary>
    /// The living cards carrying the tag in the card's own squad, the card itself included.
    /// </summary>
    public static int GetTaggedAllyCount(string tag, GameObject card)
    {
        return GetLivingMembers(CardUtils.Squad(card)).FindAll(member => CardUtils.HasTag(member, tag)).Count;
    }

    public static bool HasActivated(GameObject squad)
    {
        return squad.GetComponent<SquadComponent>().HasActivated();
    }

    /// <summary>
    /// Announces the squad and its cards to the battle; a second call is ignored.
    /// </summary>
    public static void ActivateWave(GameObject squad)
    {
        squad.GetComponent<SquadComponent>().ActivateWave();
    }

    public static void CheckRecentDeath(GameObject squad)
    {
        squad.GetComponent<SquadComponent>().CheckRecentDeath();
    }
}
