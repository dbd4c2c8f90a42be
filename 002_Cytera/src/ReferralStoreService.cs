using Cytera.Core;
using UnityEngine;

/// <summary>
/// Opens the referral store through the native activity, like the other plug-in bridges. The store
/// counts as visible from ShowReferralStore until the bridge reports "closed".
/// </summary>
public class ReferralStoreService : IReferralStoreService
{
    private bool _visible;

    public void ShowReferralStore()
    {
        GameLog.Log("ReferralStoreService::ShowReferralStore", "INTEGRATION");
        AndroidJavaClass jc = new AndroidJavaClass(Configure.GetString("ANDROID_BUNDLE_ID", null) + ".ApplicationActivity");
        AndroidJavaObject instance = jc.CallStatic<AndroidJavaObject>("getInstance");
        instance.Call("ReferralStoreWrapper_show");
        _visible = true;
    }

    public bool IsReferralStoreVisible()
    {
        return _visible;
    }

    public void ReferralStoreCallback(string message)
    {
        GameLog.Log("ReferralStoreService::ReferralStoreCallback:" + message, "INTEGRATION");
        if (message.Contains("closed"))
        {
            _visible = false;
        }
    }
}
