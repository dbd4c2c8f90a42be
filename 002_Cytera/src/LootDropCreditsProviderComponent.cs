/*
 * Carries a credit amount for an entity. When an EntityKilledEvent names that entity, it queues a
 * LootDroppedCreditsEvent with the amount held at that moment.
 */
using Cytera.Core;
using UnityEngine;

public class LootDropCreditsProviderComponent : MonoBehaviour
{
    public int credits;

    private void Start()
    {
        BattleHelper.BattleEventManager.AddListener(new EventHandlerDelegate<EntityKilledEvent>(this.HandleEntityKilled), EventManager.Priority.DEFAULT);
    }

    private void OnDestroy()
    {
        BattleHelper.BattleEventManager.DetachListener(new EventHandlerDelegate<EntityKilledEvent>(this.HandleEntityKilled));
    }

    public void AddCredits(int amount)
    {
        this.credits += amount;
    }

    private bool HandleEntityKilled(EntityKilledEvent evt)
    {
        if (evt.Entity() == this.gameObject)
        {
            // Detaches before queuing, so a later kill event for this object does not drop credits
            // again.
            BattleHelper.BattleEventManager.DetachListener(new EventHandlerDelegate<EntityKilledEvent>(this.HandleEntityKilled));
            BattleHelper.BattleEventManager.QueueEvent(new LootDroppedCreditsEvent(this.gameObject, this.credits));
        }

        return false;
    }
}
