/*
 * Wraps the BurstlyAds SDK for interstitial and banner ads on Android, and turns each zone id into
 * a placement name by adding a fixed prefix. Init starts the native wrapper through the app's Java
 * activity. The SDK answers through BurstlyCallback: an "initialized" message routes later
 * callbacks to a named GameObject and fires the constructor's completion callback. Before each
 * interstitial or banner is shown, SendTargetingParametres builds a targeting string from player
 * and platform state and hands it to the SDK for that placement. Only callback messages drive the
 * interstitial-visible flag, which gates ShowInterstitial and is what IsBurstlyVisible reports.
 */
using System;
using Cytera.Core;
using Cytera.Valrevex.Common.SEDFModel;
using UnityEngine;

public class BurstlyService : IBurstlyService
{
    /// <summary>
    /// The prefix keeps interstitial and banner placements for the same zone id apart, so zone "42"
    /// becomes "Interstitial:42" here and "Banner:42" below. Create and show calls must build the
    /// name the same way or the SDK is asked for a placement it never created.
    /// </summary>
    private const string INTERSTITIAL_PREFIX = "Interstitial:";
    
    private const string BANNER_PREFIX = "Banner:";
    
    /// <summary>
    /// Joins the key='value' pairs of the targeting string.
    /// </summary>
    private const string SEPARATOR = ", ";
    
    private const string PARAMETER_STRING_SEPARATOR = "'";
    
    /// <summary>
    /// Set true on a "|4" callback and false on a "|8" callback; no other code in this class writes
    /// it.
    /// </summary>
    private bool _visibleInterstitial;
    
    /// <summary>
    /// Both flags are seeded from NetworkUtils in the constructor and overwritten by the setters.
    /// They are read only when a targeting string is built, so a change takes effect at the next
    /// show.
    /// </summary>
    private bool _everSpentMoney;
    
    private bool _everTapjoyUsed;

    /// <summary>
    /// Appended verbatim after the two flag pairs, so it must already follow the key='value' format
    /// of the rest of the string.
    /// </summary>
    public string _additionalTargetingParametres = string.Empty;
    
    private InitCallback _onComplete;

    /// <summary>
    /// Name of the most recently shown banner; empty means RemoveBanner has nothing to take down.
    /// </summary>
    private string lastBannerPlacementName = string.Empty;
    
    private GameObject burstlyGameObject;

    /// <summary>
    /// Only stores the callback and reads the flags. Init must be called separately, and completion
    /// arrives later through BurstlyCallback.
    /// </summary>
    public BurstlyService(InitCallback onComplete)
    {
        GameLog.Log("BurstlyService constructor", "INTEGRATION");
        this._onComplete = onComplete;
        _everSpentMoney = NetworkUtils.Instance.everSpentMoney;
        _everTapjoyUsed = NetworkUtils.Instance.tapjoyEverUsed;		
    }

    public void Init()
    {
        GameLog.Log("BurstlyService init", "INTEGRATION");
        // With bundle id B, the class looked up is "B.ApplicationActivity", so ANDROID_BUNDLE_ID
        // must be configured; AndroidJavaClass only works in an Android player.
        string bundleId = Configure.GetString("ANDROID_BUNDLE_ID", null);
        AndroidJavaClass jc = new AndroidJavaClass(bundleId + ".ApplicationActivity");
        AndroidJavaObject instance = jc.CallStatic<AndroidJavaObject>("getInstance");
        instance.Call("BurstlyWrapper_init");
    }
    
    public void CreateInterstitialPlacements(string[] zoneIds)
    {
        GameLog.Log("BurstlyService::CreateInterstitialPlacements", "INTEGRATION");
        // Null or empty zone ids are skipped; the publisher id is read from Configure again for
        // every placement.
        for (int i=0;i<zoneIds.Length;i++)
        {
			if(!String.IsNullOrEmpty(zoneIds[i])){
	            string placementName = INTERSTITIAL_PREFIX+zoneIds[i];
				GameLog.Log("BurstlyService::CreateInterstitialPlacements:"+placementName, "INTEGRATION");
	            BurstlyAds.createInterstitialPlacement(placementName, Configure.GetString("BURSTLY_PUBLISHER_ID", null), zoneIds[i]);
			}
		}
    }
    
    public void CreateBannerPlacements(string[] zoneIds, float originX, float originY, float width, float height)
    {
        // Each zone id gets its own placement, and all of them are created with the same
        // rectangle.
        for (int i=0;i<zoneIds.Length;i++)
        {
            string placementName = BANNER_PREFIX+zoneIds[i];
            BurstlyAds.createBannerPlacement(placementName, Configure.GetString("BURSTLY_PUBLISHER_ID", null), zoneIds[i], originX, originY, width, height);
        }
    }
    
    public void ShowInterstitial(string zoneId)
    {
        // Because the visible flag changes only when the SDK reports back, a second call made
        // before the "|4" callback arrives is not blocked here.
        if(zoneId == string.Empty || _visibleInterstitial)
        {
            GameLog.Log("BurstlyService::ShowInterstitial - skip zone:"+_visibleInterstitial, "INTEGRATION");
            return;
        }

        // Queued for every call that passes the guard, before targeting is sent and before showAd.
        GameManager.EventManager.QueueEvent(new BurstlyInterstitialEvent());

        string placementName = INTERSTITIAL_PREFIX+zoneId;
        GameLog.Log("BurstlyService::ShowInterstitial -"+placementName, "INTEGRATION");        
        // Targeting is sent right before showAd, so the placement carries the current flags and
        // player state.
        SendTargetingParametres(placementName);
        BurstlyAds.showAd(placementName);
    }
    
    public void ShowBanner(string zoneId, float originX, float originY, float width, float height)
    {
        // Only the exact empty string is rejected. The rectangle arguments are not passed on
        // anywhere in this method.
        if(zoneId == string.Empty)
        {
            return;
        }

        string placementName = BANNER_PREFIX + zoneId;
        GameLog.Log("BurstlyService::ShowBanner -" + placementName, "INTEGRATION");
        SendTargetingParametres(placementName);
        BurstlyAds.addBannerToView(placementName);
        BurstlyAds.showAd(placementName);
        // Recorded so RemoveBanner can take it down; each later ShowBanner overwrites it, so
        // RemoveBanner can reach only the latest banner.
        lastBannerPlacementName = placementName;
    }
    
    public void RemoveBanner()
    {
        GameLog.Log("BurstlyService::RemoveBanner -" + lastBannerPlacementName, "INTEGRATION");
        // Clearing the name after removal turns a repeated call into a no-op.
        if (lastBannerPlacementName.Length > 0)
        {
            BurstlyAds.removeBannerFromView(lastBannerPlacementName);
            lastBannerPlacementName = string.Empty;
        }
    }
    
    public void BurstlyCallback(string message)
    {
        GameLog.Log("BurstlyService::BurstlyCallback:"+message, "INTEGRATION");
        
        // Any message containing "initialized" counts as init completion, and this test runs
        // before the ad-state codes are checked.
        if (message.Contains("initialized"))
        {
            if (this._onComplete != null)
            {
                // Callbacks are redirected to the GameObject named "__InfoManager__" only when a
                // completion callback exists, right before that callback runs.
                BurstlyAds.setCallbackGameObjectName("__InfoManager__");
                this._onComplete();
            }
        }
		else
		{
			// Codes are matched as substrings, with "|4" tested first, so a message containing
			// both is handled as "|4"; sound stays paused while the flag is set.
			if (message.Contains("|4"))
			{
                _visibleInterstitial = true;
                GameManager.SoundManager.Pause();
			}
            else if (message.Contains("|8"))
			{             
                _visibleInterstitial = false;
                GameManager.SoundManager.Resume();

                // After the interstitial closes, MenuMusic is started only if the message names
                // the configured pregame zone and no music is already playing.
                if (message.Contains(Configure.GetString("BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID", null)) && !GameManager.SoundManager.IsMusicPlaying())
                {
                    GameManager.SoundManager.PlayMusic("MenuMusic", true);
                }
			}
		}
    }
    
    /// <summary>
    /// Replaces the previous value instead of adding to it; an empty string drops the extra
    /// targeting.
    /// </summary>
    public void SetTargetingParametres(string targetingParametres)
    {
        GameLog.Log("BurstlyService::SetTargetingParametres:"+targetingParametres, "INTEGRATION");
        _additionalTargetingParametres = targetingParametres;
    }

    public void SetEverSpentMoney(bool state)
    {
        GameLog.Log("BurstlyService::SetEverSpentMoney:" + state, "INTEGRATION");
        _everSpentMoney = state;
    }

    public void SetEverTapjoyUsed(bool state)
    {
        GameLog.Log("BurstlyService::SetEverTapjoyUsed:" + state, "INTEGRATION");
        _everTapjoyUsed = state;
    }

    private void SendTargetingParametres(string placementName)
    {
        // Bool concatenation yields "True"/"False". A full result might read:
        // everSpentMoney='False', tapjoyEverUsed='True', missionId='unknown', level=7, gate='1',
        // then the four platform values.
        string targetingParametres = "everSpentMoney='" + _everSpentMoney.ToString() + "', tapjoyEverUsed='" + _everTapjoyUsed + "'";
		
        if (_additionalTargetingParametres.Length > 0)
        {
            if(targetingParametres.Length>0)
                targetingParametres += SEPARATOR;
			
            targetingParametres += _additionalTargetingParametres;
        }

        // Falls back to 'unknown' when PlayerPrefs has no stored mission id.
        string missionId = "unknown";
        if (PlayerPrefs.HasKey("BURSTLY_PREGAME_INFO_MISSION_ID"))
        {
            missionId = PlayerPrefs.GetString("BURSTLY_PREGAME_INFO_MISSION_ID");
        }

        if (targetingParametres.Length>0)
            targetingParametres += SEPARATOR;
        targetingParametres += "missionId='" + missionId + "'";

        // Level is the only unquoted value; gate is '0' when the age gate reports a kid and '1'
        // otherwise.
        targetingParametres += ", level=" + GameManager.Player.Level;
        targetingParametres += ", gate='" + (GameManager.AgeGateManager.IsKid() ? "0" : "1") + "'";
        // The platform service is fetched through ServiceLocator again for each of the four values
        // on every call.
        targetingParametres += ", buildVersion='" + ServiceLocator.GetService<IPlatformService>(false).GetBuildVersion() + "'";
        targetingParametres += ", appVersion='" + ServiceLocator.GetService<IPlatformService>(false).GetVersion() + "'";
        targetingParametres += ", countryCode='" + ServiceLocator.GetService<IPlatformService>(false).GetRegion() + "'";
        targetingParametres += ", language='" + ServiceLocator.GetService<IPlatformService>(false).GetPreferredLanguage() + "'";

        if (targetingParametres.Length>0)
        {
            GameLog.Log("BurstlyService::SendTargetingParametres for: " + placementName + " - "+targetingParametres, "INTEGRATION");
            BurstlyAds.setTargettingParameters(placementName, targetingParametres);
        }
    }

    /// <summary>
    /// Reports the callback-driven flag, not a live query to the SDK.
    /// </summary>
    public bool IsBurstlyVisible()
    {
        return _visibleInterstitial;
    }
}
