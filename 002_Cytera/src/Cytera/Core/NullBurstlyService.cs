using UnityEngine;

using Cytera.Core;


namespace Cytera.Core
{
	/// <summary>
	/// Every method only logs under "INTEGRATION". No ad is requested, shown or placed.
	/// </summary>
	public class NullBurstlyService : IBurstlyService
	{
		public NullBurstlyService ()
		{
		}
		
		// Instantiates Burstly hook object.
		public void Init()
		{
			GameLog.Log("NullBurstlyService::Init:", "INTEGRATION");
		}

		// Displays or make Request for Interstitial ads for specified zone id
		public void ShowInterstitial(string zoneId)
		{
			GameLog.Log("NullBurstlyService::ShowInterstitial:" + zoneId, "INTEGRATION");
		}
		
		// Sets EverSpentMoney flag
		public void SetEverSpentMoney(bool state)
		{
			GameLog.Log("NullBurstlyService::SetEverSpentMoney:" + state, "INTEGRATION");
		}
		
		// Sets EverTapjoyUsed flag
		public void SetEverTapjoyUsed(bool state)
		{
			GameLog.Log("NullBurstlyService::SetEverTapjoyUsed:" + state, "INTEGRATION");
		}
		
		// Displays ot makes Request for small Banner (320x50) on specified position
			public void ShowBanner(string zoneId, float originX, float originY, float width, float height)
		{
			// Only the zone id is logged. Origin and size are dropped.
			GameLog.Log("NullBurstlyService::ShowBanner:" + zoneId, "INTEGRATION");
		}
		
		// Background call to report callback from Burstly hook object
		public void BurstlyCallback(string message)
		{
			GameLog.Log("NullBurstlyService::BurstlyCallback:" + message, "INTEGRATION");
		}
		
		// Sets additional the Burstly targeting parameters.
		public void SetTargetingParametres(string targetingParametres)
		{
			GameLog.Log("NullBurstlyService::SetTargetingParametres:" + targetingParametres, "INTEGRATION");
		}

		// Removes active Banner.
		public void RemoveBanner()
		{
			GameLog.Log("NullBurstlyService::RemoveBanner", "INTEGRATION");
		}
		
		// Creates Interstitial placement for specified ids.
		public void CreateInterstitialPlacements(string[] zoneIds)
		{
			GameLog.Log("NullBurstlyService::CreateInterstitialPlacements", "INTEGRATION");
		}
		
		// Creates Banner placement for specified ids, origin and size.
		public void CreateBannerPlacements(string[] zoneIds, float originX, float originY, float width, float height)
		{
			// Logs the position and size but not the zone ids.
			GameLog.Log("NullBurstlyService::CreateBannerPlacements - position:" + originX + "x" + originY + " size:" + width + "x" + height, "INTEGRATION");
		}
		
		public bool IsBurstlyVisible()
		{
			// Always false, so callers treat the ad as not showing.
			GameLog.Log("NullBurstlyService::IsBurstlyVisible", "INTEGRATION");
			return false;
		}
	}
}
