/*
 * Facebook facade that picks the Android or simulated platform at construction, forwards calls to
 * it, and keeps login state and the user id current from callback messages. Each message is a
 * ';'-separated string whose first field names the event. Login and logout events flip the flag
 * and queue a FacebookStatusUpdatedEvent. A get_id event stores the id, links the account when the
 * login was started through Login, and logs the id to analytics.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using Cytera.MobileNetwork;
using MiniJSON;
using UnityEngine;

public class FacebookService : IFacebookService
{
    public const string PARAMETER_DELIMETR = ";";
    
    public const string EVENT_GET_ID = "get_id";
    
    public const string EVENT_DID_LOGIN = "did_login";
    
    public const string EVENT_DID_LOGOUT = "did_logout";
    
    private const string EVENT_PERFORM_ERROR = "perform_error";
    
    private const string EVENT_AUTHORIZE_FAIL = "authorize_fail";
    
    private const string EVENT_PERFORM_SUCCESS = "perform_sucess";
    
    private const string STATUS_LINKED_OLD = "linked";
    
    private const string STATUS_LINKED_MASTER = "linked_master";
    
    private const string STATUS_LINKED_SLAVE = "linked_slave";
    
    private const string USER_DOMAIN_FACEBOOK = "fb";
    
    private bool isLoggedIn;
    
    /// <summary>
    /// Set by Login and cleared only by a logout event, so every get_id that arrives before a
    /// logout links the account.
    /// </summary>
    private bool _loginFromUI;
    
    private string _facebookId = string.Empty;
    
    private IFacebookPlatform facebookPlatform;
    
    public FacebookService()
    {
        // Chosen once; every runtime other than Android, the editor included, gets the simulated
        // platform.
        facebookPlatform = Application.platform == RuntimePlatform.Android ? (IFacebookPlatform)new FacebookPlatform_android() : new FacebookPlatform_simulate();
    }
    
    public void Login()
    {
        _loginFromUI = true;
        // The flag is set before the platform call because the simulated platform calls back
        // synchronously inside Login.
        facebookPlatform.Login();
    }
    
    public void Logout()
    {
       facebookPlatform.Logout();
    }
    
    public bool IsLoggedIn()
    {
        return isLoggedIn;
    }
    
    public string GetId()
    {
        return _facebookId;
    }
    
    public string GetAccessToken()
    {
        return facebookPlatform.GetAccessToken();
    }

    public void LogActivity(string appName, string activity, string objectType, string objectUrl)
    {
        facebookPlatform.LogActivity(appName, activity, objectType, objectUrl);
    }
    
    public void PublishStream(string message, string picture, string name, string link, string caption, string description)
    {
        facebookPlatform.PublishStream(message, picture, name, link, caption, description);
    }
    
    public bool OpenUrl(string url, string sourceApplication)
    {
        return facebookPlatform.OpenUrl(url, sourceApplication);
    }    
    
    public void FacebookCallback(string message)
    {
        GameLog.Log("FacebookService::FacebookCallback:"+message, "INTEGRATION");
        List<string> parameters = new List<string>();
        // "get_id;123" splits into ["get_id", "123"]; a message with no ';' gives a single
        // element, and a trailing ';' adds an empty last element.
        int delimeterIndex = message.IndexOf(PARAMETER_DELIMETR);
        while (delimeterIndex != -1)
        {
            parameters.Add(message.Substring(0, delimeterIndex));
            message = message.Substring(delimeterIndex+1);            
            delimeterIndex = message.IndexOf(PARAMETER_DELIMETR);
        }
        parameters.Add(message);
        
        string eventString = parameters[0];
        
        // Events are matched with Contains in this order, and the first match wins.
        if (eventString.Contains(FacebookService.EVENT_DID_LOGIN))
        {             
            isLoggedIn = true;
            GameManager.EventManager.QueueEvent(new FacebookStatusUpdatedEvent());
        }
        else if (eventString.Contains(FacebookService.EVENT_DID_LOGOUT))
        {
            isLoggedIn = false;
            _loginFromUI = false;
            GameManager.EventManager.QueueEvent(new FacebookStatusUpdatedEvent());
        }
        else if (eventString.Contains(FacebookService.EVENT_GET_ID))
        {
            // A get_id message must carry the id after the first ';', otherwise parameters[1]
            // throws ArgumentOutOfRangeException.
            _facebookId = parameters[1];
            if (_loginFromUI)
            {
                GameManager.AccountManager.LinkAccountWithSocialId("facebook", _facebookId);
            }
            
            // Analytics logging runs on every get_id, whether or not the account is linked.
            GameAnalytics.LogUserInfo(FacebookService.USER_DOMAIN_FACEBOOK, _facebookId);
        }

    }
}
