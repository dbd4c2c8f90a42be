/*
 * Tracks hit points for a battle entity. Damage and Heal change hp and queue an HpChangedEvent.
 * CheckRecentDeath turns hp at or below zero into a one-time death, which queues an
 * EntityKilledEvent and, for enemy cards, logs an analytics record. Init must run before Start,
 * which throws otherwise.
 */
using System;
using Cytera.Core;
using UnityEngine;

[Serializable]
public class Killable : MonoBehaviour
{
    public int hp;
    public int baseHp;
    private bool markedDead;
    private bool initialized;

    public void Init(int hp)
    {
        this.initialized = true;
        this.hp = hp;
        this.baseHp = hp;
    }

    /// <summary>
    /// Can exceed baseHp once hp is negative (e.g. baseHp 10 and hp -3 give 13), and goes negative
    /// after an overriding heal.
    /// </summary>
    public int DamageTaken
    {
        get
        {
            return this.baseHp - this.hp;
        }
    }

    public void Damage(int amount)
    {
        Assert.Test(amount >= 0, "Invalid amount");
        // hp is not clamped here and the entity is not marked dead; only CheckRecentDeath does
        // that.
        this.hp -= amount;
        BattleHelper.BattleEventManager.QueueEvent( new HpChangedEvent(this.gameObject, -amount));
    }

    public void Heal(int amount, bool overrideBase)
    {
        Assert.Test(amount >= 0, "Invalid amount");
        // Caps the heal at baseHp, e.g. hp 8, baseHp 10 and amount 5 gives 2. When hp is already
        // at or above baseHp the amount drops to zero or below, and no event is queued.
        if (!overrideBase && (this.hp + amount > this.baseHp))
        {
            amount = this.baseHp - this.hp;
        }

        if (amount <= 0)
        {
            return;
        }

        this.hp += amount;
        BattleHelper.BattleEventManager.QueueEvent( new HpChangedEvent(this.gameObject, amount));
    }

    public bool IsAlive()
    {
        // Once marked dead, the entity stays dead even if healing brings hp back above zero.
        return !this.markedDead && (this.hp > 0);
    }

    public bool IsWounded()
    {
        return this.IsAlive() && (this.hp < this.baseHp);
    }

    public void CheckRecentDeath()
    {
        if (!this.markedDead && (this.hp <= 0))
        {
            this.markedDead = true;
            GameLog.Log("[Killable] " + CardUtils.GetName(this.gameObject) + " Killed!", "BATTLE");
            BattleHelper.BattleEventManager.QueueEvent(new EntityKilledEvent(this.gameObject));

            if (CardUtils.GetArmyType( this.gameObject ) == ArmyType.Enemy)
            {
                string id = string.Empty;

                if (GameManager.Player.MissionManager().CurrentMission != null)
                {
                    id = GameManager.Player.MissionManager().CurrentMission.Id;
                }

                CardPrototype card = CardUtils.GetPrototype(this.gameObject);
                GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_KILLED, card.id, id);
            }
        }
    }

    private void Start()
    {
        if (!this.initialized)
        {
            throw new ApplicationException("[KillableComponent] Not initialized");
        }
    }
}
