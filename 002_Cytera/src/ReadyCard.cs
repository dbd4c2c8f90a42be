/*
 * Pairs the acting card with a flag that is set when it acts preemptively.
 */
using UnityEngine;

/// <summary>Describes the active card.</summary>
public class ReadyCard
{
    public ReadyCard(GameObject card, bool preempted = false)
    {
        Card = card;
        Preempted = preempted;
    }

    public GameObject Card;
    public bool Preempted;
}
