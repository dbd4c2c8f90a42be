/*
 * Non-Android IFacebookPlatform that imitates the native side by sending callback messages
 * synchronously into IFacebookService. Login sends a login event followed by a get_id event
 * carrying a fixed id, and Logout sends a logout event. GetAccessToken returns a fixed string, and
 * the other members only log.
 */
using Cytera.Core;
using Cytera.Valrevex.Common.SEDFModel;
using UnityEngine;

public class FacebookPlatform_simulate : IFacebookPlatform
{
    /// <summary>
    /// Sent after the ';' that FacebookService splits messages on.
    /// </summary>
    const string SIMULATED_FACEBOOK_ID = "100000000000001";
    
    public FacebookPlatform_simulate()
    {
        GameLog.Log("Init", "INTEGRATION");
    }
    
    public void Login()
    {
        GameLog.Log("Login", "INTEGRATION");
        string message = "did_login";
        // Order matters: did_login marks the service as logged in, then get_id stores the id and,
        // for a login started through FacebookService.Login, links the account. Both happen before
        // Login returns.
        ServiceLocator.GetService<IFacebookService>(false).FacebookCallback(message);
        message = "get_id;"+SIMULATED_FACEBOOK_ID;
        ServiceLocator.GetService<IFacebookService>(false).FacebookCallback(message);
    }
    
    public void Logout()
    {
        GameLog.Log("Logout", "INTEGRATION");
        string message = "did_logout";
        ServiceLocator.GetService<IFacebookService>(false).FacebookCallback(message);
    }
    
    public string GetAccessToken() 
    {
        GameLog.Log("getAccessToken", "INTEGRATION");
        return "fb_access_token";
    }
    
    public void LogActivity(string appName, string activity, string objectType, string objectUrl)
    {
        GameLog.Log("LogActivity - appName:"+appName+" activity:"+activity+" objectType:"+objectType+" objectUrl:"+objectUrl, "INTEGRATION");
    }
    
    public void PublishStream(string message, string picture, string name, string link, string caption, string description)
    {
        GameLog.Log("PublishStream - message:"+message+" picture:"+picture+" name:"+name+" link:"+link
            +" caption:"+caption+" description:"+description, "INTEGRATION");
    }
    
    public bool OpenUrl(string url, string sourceApplication)
    {
        GameLog.Log("OpenUrl - url:"+url+" sourceApplication:"+sourceApplication, "INTEGRATION");
        return false;
    }
    
    public void FacebookCallback(string eventString, string[] parametres)
    {
        GameLog.Log("FacebookCallback:"+eventString, "INTEGRATION");
    }
}
