/*
 * Loads one prefab per distinct power function from the Powers category and caches it by name. A
 * latch sized to the prototype count tracks completion, and IsPreloaded reports when it reaches
 * zero.
 */
using Cytera.Core;
using Services;
using UnityEngine;
using System.Collections.Generic;

public class PowerPrefabCache
{
	private CountDownLatch loading;
	private readonly Dictionary<string,GameObject> powerPrefabs = new Dictionary<string,GameObject>();

	public void  PreloadCache(List<PowerPrototype> prototypes)
	{
		HashSet<string> currentList = new HashSet<string>();
		powerPrefabs.Clear();
		// The latch counts prototypes, not distinct functions, so duplicates count down at once in
		// the else branch below.
		loading = new CountDownLatch(prototypes.Count);
		CountDownLatch latch = loading;
		IResourceService res = ServiceLocator.GetService<IResourceService>();

		for(int i=0,max=prototypes.Count;i<max;i++)
		{
			string function = prototypes[i].powerFunction;
			if(!powerPrefabs.ContainsKey(function) && !currentList.Contains(function))
			{
				currentList.Add(function);
				res.LoadResource(new ResourceId(function,"Powers"),delegate(ResourceId id, GameObject resource)
				{
					// Callbacks from an earlier PreloadCache or from before a Reset see a
					// different latch and are ignored.
					if(latch != loading) return;
					powerPrefabs[id.assetId] = resource;
					loading.CountDown();
					BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_POWERS",max-loading.Count,max));
				},delegate(ResourceId id, string errorMSG, bool timedOut, System.Exception ex)
				{
					if(latch != loading) return;
					GameManager.ReportingManager.LogError("Failed to load power prefab: "+id.assetId);
					// A failed load still stores null and counts down, so the latch reaches zero
					// even when loads fail.
					powerPrefabs[id.assetId] = null;
					loading.CountDown();
					BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_POWERS",max-loading.Count,max));
				});
			}
			else
			{
				loading.CountDown();
			}
		}
	}
	public void Reset()
	{
		powerPrefabs.Clear();
		loading = null;
	}
	public void StartPreloadIfNeeded()
	{
		// Runs only once per Reset, pulling every power from the data manager.
		if(loading == null)
		{
			Dictionary<string,PowerPrototype> powers = GameManager.DataManager.GetPowers();

			PreloadCache(new List<PowerPrototype>(powers.Values));
		}
	}
	public bool IsPreloaded()
	{
		return loading != null && loading.Count == 0;
	}

	public CountDownLatch GetLatch()
	{
		return loading;
	}
	
	public GameObject GetPowerPrefab(string powerFunction)
	{
		GameObject result;
		powerPrefabs.TryGetValue(powerFunction,out result);
		return result;
	}
}
