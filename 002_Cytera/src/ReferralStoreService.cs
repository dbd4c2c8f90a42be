using Cytera.Core;
using UnityEngine;

/// <summary>
/// Opens the referral store through the native activity, like the other plug-in bridges.
/// </summary>
public class ReferralStoreService : IReferralStoreService
{
    public void ShowReferralStore()
    {
        GameLog.Log("ReferralStoreService::ShowReferralStore", "INTEGRATION");
        AndroidJavaClass jc = new AndroidJavaClass(Configure.GetString("ANDROID_BUNDLE_ID", null) + ".ApplicationActivity");
        AndroidJavaObject instance = jc.CallStatic<AndroidJavaObject>("getInstance");
        instance.Call("ReferralStoreWrapper_show");
    }

    public void ReferralStoreCallback(string message)
    {
        GameLog.Log("ReferralStoreService::ReferralStoreCallback:" + message, "INTEGRATION");
    }
}
