/*
 * Holds the effects currently on one game object and runs their lifecycle. ExecuteEffect lets
 * every effect already present modify an incoming one, stores it in priority order, applies it,
 * and then triggers its modified and response effects. Callers age effects through
 * CheckEffectDurations, which removes the ones that report themselves removable, and
 * CheckOngoingEffects, which queues an EffectOngoingEvent for each active effect. When an
 * EntityKilledEvent names this object, every effect is removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;
using Cytera.Core;

public class EffectSet : MonoBehaviour
{
    /// <summary>
    /// Kept in CompareEffects order only for effects added through ExecuteEffect; items added to
    /// this public list directly are not sorted.
    /// </summary>
    public List<BaseEffect> effects = new List<BaseEffect>();

    public EffectSet()
        : base()
    { }

    private void Start()
    {
        BattleHelper.BattleEventManager.AddListener(new EventHandlerDelegate<EntityKilledEvent>(this.HandleEntityKilled),
                                                    EventManager.Priority.LAST);
    }

    private void OnDestroy()
    {
        BattleHelper.BattleEventManager.DetachListener(new EventHandlerDelegate<EntityKilledEvent>(this.HandleEntityKilled));
    }

    public void ExecuteEffect(BaseEffect effect)
    {
        effect.ClearExtraEffects();

        effect.PrepareEffect(effect);

        // The incoming effect is not in the list yet, so the other effects modify it but it never
        // modifies itself.
        foreach( BaseEffect existing in this.effects )
        {
            existing.ModifyEffect(effect);
        }

        this.AddEffect(effect);
        effect.ApplyEffect();

        foreach( BaseEffect modified in effect.ModifyEffects() )
        {
            effect.SignalModified(modified);
        }

        foreach( BaseEffect response in effect.ResponseEffects() )
        {
            response.ApplyEffect();
        }
    }

    public void CheckOngoingEffects()
    {
        for( int i = 0; i < this.effects.Count; i++ )
        {
            this.effects[i].CheckDurations();
            if( this.effects[i].IsActive())
            {
                BaseEvent evt = new EffectOngoingEvent(this.effects[i]);
                BattleHelper.BattleEventManager.QueueEvent(evt);
            }
        }
    }

    public void CheckEffectDurations()
    {
        List<BaseEffect> list = new List<BaseEffect>();
        // Each pass lowers the remaining duration and then re-checks it. Removal waits for the
        // second loop because removing from a List during foreach throws
        // InvalidOperationException.
        foreach( BaseEffect effect in this.effects )
        {
            effect.ReduceDuration();
            effect.CheckDurations();
            if( effect.IsRemovable())
            {
                list.Add(effect);
            }
        }

        foreach( BaseEffect removable in list )
        {
            this.RemoveEffect(removable);
        }
    }

    private void AddEffect(BaseEffect effect)
    {
        this.effects.Add(effect);
        if( this.effects.Count > 1 )
        {
            // List.Sort is unstable, so effects with equal Priority and SecPriority may not keep
            // their insertion order.
            this.effects.Sort(new Comparison<BaseEffect>(this.CompareEffects));
        }
    }

    public bool HasEffect(Type type, PowerComponent.AttributeType attribute = PowerComponent.AttributeType.Invalid)
    {
        for( int i = 0; i < this.effects.Count; i++ )
        {
            // This is an exact type match, so an effect whose class derives from the given type
            // does not count. An attribute of Invalid matches any attribute.
            if( this.effects[i].GetType() == type )
            {
                if( attribute == PowerComponent.AttributeType.Invalid || this.effects[i].mAttribute == attribute )
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void RemoveEffects(Type type, PowerComponent.AttributeType attribute = PowerComponent.AttributeType.Invalid)
    {
        List<BaseEffect> list = new List<BaseEffect>();
        for( int i = 0; i < this.effects.Count; i++ )
        {
            if( this.effects[i].GetType() == type )
            {
                if( attribute == PowerComponent.AttributeType.Invalid || this.effects[i].mAttribute == attribute )
                {
                    list.Add(this.effects[i]);
                }
            }
        }

        foreach( BaseEffect effect in list )
        {
            this.RemoveEffect(effect);
        }
    }

    public void RemoveEffect(BaseEffect effect)
    {
        // The effect is told to undo itself before it leaves the list. If the effect is not
        // present, List.Remove just returns false, but RemoveEffect on the effect still runs.
        effect.RemoveEffect();
        this.effects.Remove(effect);
    }

    /// <summary>
    /// Returns 1 when effect1 ranks lower, -1 when it ranks higher and 0 on a full tie, so higher
    /// Priority sorts first.
    /// </summary>
    private int CompareEffects(BaseEffect effect1, BaseEffect effect2)
    {
        if( effect1.Priority() == effect2.Priority())
        {
            if( effect1.SecPriority() == effect2.SecPriority())
            {
                return 0;
            }

            // Example: Priority 3 against 3, with SecPriority 1 against 2, returns 1, so the
            // second effect sorts ahead.
            return effect1.SecPriority() < effect2.SecPriority() ? 1 : -1;
        }

        return effect1.Priority() < effect2.Priority() ? 1 : -1;
    }

    private bool HandleEntityKilled(EntityKilledEvent evt)
    {
        if( evt.Entity() == base.gameObject)

        {
            GameLog.Log("[EffectSet] Card Dead, removing all effects", "BATTLE");
            // Iterates a copy because RemoveEffect shrinks this.effects.
            List<BaseEffect> list = this.effects.ToList<BaseEffect>();
            foreach( BaseEffect effect in list )
            {
                this.RemoveEffect(effect);
            }
        }

        return false;
    }
}
