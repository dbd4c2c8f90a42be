/*
 * Android implementation of IFacebookPlatform that forwards login, logout and stream publishing to
 * named methods on the native ApplicationActivity instance. The constructor builds the class name
 * from the configured bundle id, fetches the instance through getInstance and calls
 * FacebookWrapper_init. The remaining members do not call the native side: the access token is an
 * empty string, LogActivity only logs, OpenUrl returns false and FacebookCallback does nothing.
 */
using UnityEngine;
using Cytera.Core;
using Cytera.Valrevex.Common.SEDFModel;


public class FacebookPlatform_android : IFacebookPlatform
{
    /// <summary>
    /// Static fields are shared by all instances and overwritten on each construction.
    /// </summary>
    static AndroidJavaClass mApplicationActivity = null;
    static AndroidJavaObject mFacebookAndroidInstance;
    
    public FacebookPlatform_android()
    {
        GameLog.Log("Init with:"+Configure.GetString("ANDROID_BUNDLE_ID", null), "DEFAULT");
        mApplicationActivity = new AndroidJavaClass(Configure.GetString("ANDROID_BUNDLE_ID", null) + ".ApplicationActivity");
        mFacebookAndroidInstance = mApplicationActivity.CallStatic<AndroidJavaObject>("getInstance");
        GameLog.Log("We've got activity "+mApplicationActivity+" with instance "+mFacebookAndroidInstance, "DEFAULT");
        mFacebookAndroidInstance.Call("FacebookWrapper_init");
    }
    
    public void Login()
    {
        GameLog.Log("Login", "INTEGRATION");
        mFacebookAndroidInstance.Call("FacebookWrapper_login");
    }
    
    public void Logout()
    {
        GameLog.Log("Logout", "INTEGRATION");
        mFacebookAndroidInstance.Call("FacebookWrapper_logout");
    }
    
    public string GetAccessToken()
    {
        GameLog.Log("getAccessToken", "INTEGRATION");
        
        return string.Empty;
    }
    
    public void LogActivity(string appName, string activity, string objectType, string objectUrl)
    {
        GameLog.Log("LogActivity - appName:" + appName + " activity:" + activity + " objectType:" + objectType + " objectUrl:" + objectUrl, "INTEGRATION");
    }
    
    public void PublishStream(string message, string picture, string name, string link, string caption, string description)
    {
        GameLog.Log("PublishStream - message:" + message + " picture:" + picture + " name:" + name + " link:" + link 
                    + " caption:" + caption + " description:" + description, "INTEGRATION");
        // The six strings go to the Java method in this order, so they must match the native
        // method's parameter order.
        mFacebookAndroidInstance.Call("FacebookWrapper_publishStream", message, picture, name, link, caption, description);
    }
    
    public bool OpenUrl(string url, string sourceApplication)
    {
        GameLog.Log("OpenUrl - url:" + url + " sourceApplication:" + sourceApplication, "INTEGRATION");
        return false;
    }
        
    public void FacebookCallback(string eventString, string[] parametres)
    {
    }
}
