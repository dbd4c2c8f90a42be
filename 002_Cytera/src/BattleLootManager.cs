/*
 * Keeps a running credit total and a list of treasure names, and shows both on two labels. Start
 * hides the object in PVP arena and revenge battles, writes the starting label text, subscribes
 * three handlers on the battle event manager and parents a particle prefab under each icon;
 * OnDestroy detaches the same three handlers. A dropped-credits event is turned into a queued
 * collected-credits event, whose handler adds the amount and tweens the label. A
 * collected-treasure event appends the name and refreshes the labels. Each update plays every
 * particle system under the matching icon.
 */
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public class BattleLootManager : MonoBehaviour
{
	public UILabel CreditsLabel;

	public UILabel TreasuresLabel;

	public UISprite CreditsIcon;

	public UISprite TreasuresIcon;

	public GameObject CreditsParticlePrefab;

	public GameObject TreasuresParticlePrefab;

	public int Credits;

	public List<string> Treasures = new List<string>();

	private void SetPVEVisibility()
	{
		// Only these two context types hide the panel; every other context shows it.
		if (BattleManager.Instance.BattleContext() is PVPArenaBattleContext || BattleManager.Instance.BattleContext() is PVPRevengeBattleContext)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
	}

	private void Start()
	{
		// Runs before the listener registrations, and Start carries on afterwards, so the handlers
		// are registered even when the object has just been deactivated.
		SetPVEVisibility();
		// Shows the starting Credits value and treasure count before any event arrives.
		ResetLabels();
		BattleHelper.BattleEventManager.AddListener<LootDroppedCreditsEvent>(HandleCreditsDropped, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<LootCollectedCreditsEvent>(HandleCreditsCollected, EventManager.Priority.DEFAULT);
		BattleHelper.BattleEventManager.AddListener<LootCollectedTreasureEvent>(HandleTreasureCollected, EventManager.Priority.DEFAULT);
		GameObject gameObject = Object.Instantiate(CreditsParticlePrefab) as GameObject;
		gameObject.transform.SetParentWithoutTransforming(CreditsIcon.transform);
		GameObject gameObject2 = Object.Instantiate(TreasuresParticlePrefab) as GameObject;
		gameObject2.transform.SetParentWithoutTransforming(TreasuresIcon.transform);
	}

	private void OnDestroy()
	{
		// Detaches exactly the three handlers that Start added.
		BattleHelper.BattleEventManager.DetachListener<LootDroppedCreditsEvent>(HandleCreditsDropped);
		BattleHelper.BattleEventManager.DetachListener<LootCollectedCreditsEvent>(HandleCreditsCollected);
		BattleHelper.BattleEventManager.DetachListener<LootCollectedTreasureEvent>(HandleTreasureCollected);
	}

	public void UpdateCredits(int amount)
	{
		Credits += amount;
		// Tweens from the old total to the new one over 0.4 seconds; for example, Credits 100 with
		// amount 25 counts the label from 100 to 125.
		TweenCounter tweenCounter = TweenCounter.Begin(CreditsLabel.gameObject, 0.4f, Credits - amount, Credits);
		tweenCounter.method = UITweener.Method.Linear;
		ParticleSystem[] componentsInChildren = CreditsIcon.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] array = componentsInChildren;
		ParticleSystem[] array2 = array;
		foreach (ParticleSystem particleSystem in array2)
		{
			particleSystem.Play();
		}
	}

	public void UpdateTreasure(string rewardName)
	{
		Treasures.Add(rewardName);
		// Rewrites both labels at once, so the treasure count jumps without a tween, and a
		// duplicate name still adds one.
		ResetLabels();
		ParticleSystem[] componentsInChildren = TreasuresIcon.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] array = componentsInChildren;
		ParticleSystem[] array2 = array;
		foreach (ParticleSystem particleSystem in array2)
		{
			particleSystem.Play();
		}
	}

	private void ResetLabels()
	{
		CreditsLabel.text = Credits.ToString();
		TreasuresLabel.text = Treasures.Count.ToString();
	}

	/// <summary>
	/// Static and stateless: it only turns the drop into a queued collected event carrying the same
	/// entity and amount, so the credits are counted in HandleCreditsCollected.
	/// </summary>
	private static bool HandleCreditsDropped(LootDroppedCreditsEvent evt)
	{
		BattleHelper.BattleEventManager.QueueEvent(new LootCollectedCreditsEvent(evt.Entity(), evt.Credits()));
		return false;
	}

	private bool HandleCreditsCollected(LootCollectedCreditsEvent evt)
	{
		UpdateCredits(evt.Credits());
		return false;
	}

	private bool HandleTreasureCollected(LootCollectedTreasureEvent evt)
	{
		UpdateTreasure(evt.RewardName());
		return false;
	}
}
