/*
 * Holds a card's powers in three lists. Standard powers are kept in descending Priority and handed
 * out round-robin by GetStandardPower, which skips any the object's Attacker reports as disabled.
 * Special powers are also sorted; they are charged, signalled and searched for the first recharged
 * one. Passive powers form a first-in, first-out queue that FindPreemptivePower takes from the
 * front.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Cytera.Core;

public class PowerSet : MonoBehaviour
{
    public enum PowerType
    {
        StandardPower, 
        PassivePower, 
        SpecialPower,
        Invalid
    }

    /// <summary>
    /// Round-robin cursor into standardPowers. It can equal Count after the last pick, and readers
    /// wrap it back to 0.
    /// </summary>
    private int nextStandardPower = 0;

    private List<BasePower> standardPowers = new List<BasePower>();
    private List<BasePower> specialPowers = new List<BasePower>();
    private List<BasePower> preemptivePowers = new List<BasePower>();

    private void OnDestroy()
    {
        this.standardPowers.ForEach(delegate(BasePower obj)
        {
            obj.Dispose();
        });
        this.specialPowers.ForEach(delegate(BasePower obj)
        {
            obj.Dispose();
        });
    }

    public List<BasePower> AllPowers()
    {
        // Special powers come first. Union drops duplicates by default equality, so a power in
        // both lists appears once.
        return this.specialPowers.Union<BasePower>(this.standardPowers).ToList<BasePower>();
    }

    public void AddPower(BasePower power, PowerType type)
    {
        switch (type)
        {
            case PowerType.StandardPower: 
                this.standardPowers.Add(power);
                this.standardPowers.Sort(new Comparison<BasePower>(this.ComparePowers));
                return;

            case PowerType.PassivePower:
                GameLog.LogAlways("[PowerSet] ADDING PASSIVE POWER " + power.PowerName);
                // Appended without sorting, so passive powers are used in the order they were
                // added.
                this.preemptivePowers.Add(power);
                return;

            case PowerType.SpecialPower: 
                this.specialPowers.Add(power);
                this.specialPowers.Sort(new Comparison<BasePower>(this.ComparePowers));
                return;

            default:
                return;
        }
    }

    public int GetStandardPowerIndex(string name)
    {
        for (int i = 0; i < this.standardPowers.Count; i++)
        {
            string powerID = this.standardPowers[i].GetPowerID();
            // Ordinal match on the id followed by an underscore as a prefix, plus one of two
            // suffixes: id "blast" matches "blast_hit_effect" but not "blastwave_effect". The
            // first matching index wins.
            if (name.StartsWith(powerID + "_", StringComparison.Ordinal) 
                && (name.EndsWith("_effect", StringComparison.Ordinal) || name.EndsWith("_postEffect", StringComparison.Ordinal)))
            {
                return i;
            }
        }
        return -1;
    }

    public bool IsFirstPowerWithTag(string tag)
    {
        if (this.specialPowers.Count == 0)
        {
            return false;
        }

        return this.specialPowers[0].GetPowerTags().Contains(tag);
    }

    public bool IsStandardPower(BasePower power)
    {
        return this.standardPowers.Contains(power);
    }

    public BasePower GetStandardPower()
    {
        if (this.standardPowers.Count > 0)
        {
            // Makes at most Count attempts. Example with three powers, cursor 2 and power 2
            // disabled: power 2 is skipped, the cursor wraps to 0, power 0 is returned, and the
            // cursor is left at 1. Returns null when none is enabled.
            for (int index = 0; index < this.standardPowers.Count; index++)
            {
                if (this.nextStandardPower >= this.standardPowers.Count)
                {
                    this.nextStandardPower = 0;
                }

                if (this.gameObject.GetComponent<Attacker>().IsPowerEnabledWithTags(this.standardPowers[this.nextStandardPower]))
                {
                    return this.standardPowers[this.nextStandardPower++];
                }

                this.nextStandardPower++;
            }
        }

        GameLog.LogAlways("[PowerSet] No standard power found!");
        return null;
    }

    public BasePower FirstSpecialPower()
    {
        return this.specialPowers.Count > 0 ? this.specialPowers[0] : null;
    }

    public BasePower FirstStandardPower()
    {
        return this.standardPowers.Count > 0 ? this.standardPowers[0] : null;
    }

    public BasePower ActualStandardPower()
    {
        if (this.standardPowers.Count == 0)
        {
            return null;
        }
        // Peeks at the power the next GetStandardPower call would try first, without advancing the
        // cursor or checking whether the power is enabled.
        int index = (this.nextStandardPower >= this.standardPowers.Count) ? 0 : this.nextStandardPower;
        return this.standardPowers[index];
    }

    public BasePower FindPreemptivePower(bool removePower = true)
    {
        if (this.HasPreemptPower())
        {
            BasePower power = this.preemptivePowers[0];
            // Only the front power is considered. If it has no valid targets the result is null,
            // even when later passive powers do have targets.
            if (power.HasValidTargets())
            {
                GameLog.Log("[PowerSet] Found and using preemptive power " + power.PowerName, "DEFAULT");
                if (removePower)
                {
                    this.preemptivePowers.RemoveAt(0);
                }
                return power;
            }
        }

        return null;
    }

    public BasePower FindChargedSpecialPower(bool limitAvailable)
    {
        foreach (BasePower power in this.specialPowers)
        {
            // With limitAvailable false, the IsAvailable check is skipped; the first recharged
            // power in priority order wins.
            if (!limitAvailable || power.IsAvailable())
            {
                if (power.IsRecharged())
                {
                    return power;
                }
            }
        }

        return null;
    }

    public bool ChargePowers()
    {
        bool charged = false;
        foreach (BasePower power in this.specialPowers)
        {
            // The non-short-circuiting |= lets every special power charge, even after one has
            // returned true.
            charged |= power.ChargePower();
        }

        return charged;
    }

    public void SignalReadyPowers()
    {
        foreach (BasePower power in this.specialPowers)
        {
            power.SignalIfReady();
        }
    }

    public bool HasPreemptPower()
    {
        return this.preemptivePowers.Count > 0;
    }

    private int ComparePowers(BasePower power1, BasePower power2)
    {
        // Higher Priority sorts first. The result is never 0, so equal priorities compare as 1.
        return power1.Priority() <= power2.Priority() ? 1 : -1;
    }
}
