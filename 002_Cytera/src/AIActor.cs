/*
 * Chooses actions and targets for the side whose turn it is when AI control is on. SelectAction
 * first looks for a charged special power anywhere in the acting squad, and otherwise uses the
 * acting card's standard power. SelectTargets answers a target request by queuing selection
 * events. Both pick single targets through FindTargetCard, which tries a chain of target selectors
 * and falls back to a random choice.
 */
using System.Collections.Generic;
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class AIActor : MonoBehaviour
{
	private bool aiEnabled = true;

	public bool ActiveAI()
	{
		// AUTO_PLAY turns the AI on for every actor, even one whose AI was switched off with
		// SetAI.
		return aiEnabled || BattleConstants.AUTO_PLAY;
	}

	public void SetAI(bool enabled)
	{
		aiEnabled = enabled;
	}


	public void SelectTargets(TargetRequiredEvent evt)
	{
		List<GameObject> validTargets = evt.ValidTargets();

		// The counter advances only when a target is found. Each pick is removed from the list, so
		// one card is never selected twice for the same request.
		for (int i = 0; i < evt.Count();)
		{
			// If the valid targets run out before Count picks are made, a TargetAcquiredEvent for
			// the power's owner is queued and the remaining picks are dropped.
			if (validTargets.Count == 0)
			{
				//can't do much here.  we have to choose the same card though
				BattleHelper.BattleEventManager.QueueEvent(new TargetAcquiredEvent(evt.Power().Owner()));
				return;
			}

			GameObject target = FindTargetCard(evt.Power().Owner(), evt.Power(), validTargets);
			if (target != null)
			{
				i++;
				validTargets.Remove(target);
				BattleHelper.BattleEventManager.QueueEvent(new TargetSelectedEvent(target));
			}
		}


	}

	public ActionPackage SelectAction(GameObject actingCard)
	{
		// A ready special power of any living squad member takes priority over the acting card's
		// standard power, and the package is built for that member.
		ActionPackage specialActionPackage = FindSpecialPowerReady();

		if (specialActionPackage != null)
		{
			return specialActionPackage;
		}

		ActionPackage actionPackage = new ActionPackage(actingCard, ActionPackageType.Standard);

		BasePower power = actingCard.GetComponent<PowerSet>().GetStandardPower();

		if (power != null)
		{
			actionPackage.SetPower(power, PowerSelectionType.STANDARD);
			List<GameObject> targetCards = power.GetInitialTargets();

			actionPackage.TargetCard = FindTargetCard(actingCard, power, targetCards);
		}

		return actionPackage;

	}

	private ActionPackage FindSpecialPowerReady()
	{
		SquadComponent squadComponent = GetActingSquadComponent();

		// Slots are walked in order, so the first living card with a charged special power that
		// has valid targets wins.
		for (int i = 0; i < BattleConstants.MAX_SQUAD_SIZE; i++)
		{
			GameObject card = squadComponent.Slots()[i];
			if (CardUtils.IsAlive(card))
			{
				BasePower power = CardUtils.FindChargedSpecialPower(card, true);
				if (power != null)
				{
					// A NotWhenAlone power whose owner is the last living squad member ends the
					// search with no special action, without checking later slots.
					if (power.GetFilterTags().Contains("NotWhenAlone") && power.Owner() != null && SquadUtils.GetLivingCount(CardUtils.Squad(power.Owner())) == 1)
					{
						return null;
					}
					else if (power.HasValidTargets())
					{
						ActionPackage actionPackage = new ActionPackage(card, ActionPackageType.Standard);
						actionPackage.SetPower(power, PowerSelectionType.SPECIAL);
						return actionPackage;
					}
				}
			}
		}

		return null;
	}

	private GameObject FindTargetCard(GameObject actingCard, BasePower power, List<GameObject> targets)
	{
		// With zero or one candidate, no selector is consulted.
		if (targets.Count == 0)
		{
			return null;
		}
		else if (targets.Count == 1)
		{
			return targets[0];
		}

		GameObject targetCard = null;
		List<TargetingAI> targetingAIs = new List<TargetingAI>();
		// Selector order is the power's own override if it is not Default, then the acting card's
		// prototype targetAI, then Randomized; the first non-null pick wins.
		if (power.GetTargetingOverride() != TargetingAI.Default)
		{
			targetingAIs.Add(power.GetTargetingOverride());
		}
		targetingAIs.Add(actingCard.GetPrototype().targetAI);
		targetingAIs.Add(TargetingAI.Randomized);

		foreach (TargetingAI targetingAI in targetingAIs)
		{
			GameLog.Log(string.Format("[AIActor] Targeting power {0} Using AI: {1}", power.PowerName, targetingAI.ToString()), "BATTLE");
			ITargetSelector targetSelector = TargetSelectorFactory.GetTargetSelector(targetingAI);

			targetCard = targetSelector.SelectTarget(actingCard, targets);

			if (targetCard != null)
			{
				return targetCard;
			}
		}
		GameLog.Log(string.Format("[AIActor] No targets found for power {0}.", power.PowerName), "BATTLE");
		return null;
	}

	private SquadComponent GetActingSquadComponent()
	{
		// Asserts that the acting army has an ArmyComponent and that its current squad has a
		// SquadComponent.
		ArmyComponent armyComponent = BattleManager.Instance.GetActingArmy().GetComponent<ArmyComponent>();
		Assert.Test(armyComponent != null, "Assert Failed");

		SquadComponent squadComponent = armyComponent.GetCurrentSquad().GetComponent<SquadComponent>();
		Assert.Test(squadComponent != null, "Assert Failed");
		return squadComponent;
	}
}
