using UnityEngine;

/// <summary>
/// Add to Health
/// </summary>

[System.Serializable]
public class EffectHealDamage : BaseEffect
{
	// Amount to Heal the Target
	public int healAmount = 0;

	// Allow the Heal to go Past Max
	public bool healPastMax = false;

	public EffectHealDamage(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
	{

	}

	/// <summary>
	/// Dead targets are not healed. healPastMax lets health rise above its maximum.
	/// </summary>
	protected override void Do_ApplyEffect()
	{
        if (CardUtils.IsAlive(TargetCard()))
        {
            Killable killable = TargetCard().GetComponent<Killable>();
            Assert.Test(killable != null, "Assert Failed");

            // Heal the Target
            killable.Heal(healAmount, healPastMax);
        }
    }

	public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
	{
		if (parentEvent is EffectAppliedEvent)
		{
			if (target != null)
			{
                // Shows the raw amount with no plus sign; its sign picks the colour.
                target.FlyText(string.Empty + healAmount, GetTextColor(healAmount));
			}
		}
	}
}
