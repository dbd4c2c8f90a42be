/*
 * Facebook stub that only logs each call under the INTEGRATION channel and returns fixed answers:
 * never logged in, an empty id, no URL handled, and a constant placeholder access token.
 */
using UnityEngine;
using System;

using Cytera.Core;


namespace Cytera.Core
{
	public class NullFacebookService : IFacebookService
	{
		public NullFacebookService ()
		{
			// This logs at construction, which the ServiceLocator static constructor triggers when
			// it builds its fallback table.
			GameLog.Log("Init", "INTEGRATION");
		}
		
		public void Login()
		{
			GameLog.Log("Login", "INTEGRATION");
		}
		
		public void Logout()
		{
			GameLog.Log("Logout", "INTEGRATION");
		}
		
		public bool IsLoggedIn()
		{
			GameLog.Log("IsLoggedIn", "INTEGRATION");
			return false;
		}
		
		public string GetId()
		{
			GameLog.Log("getId", "INTEGRATION");
			// An empty id matches IsLoggedIn reporting false.
			return String.Empty;
		}
		
		public string GetAccessToken()
		{
			GameLog.Log("getAccessToken", "INTEGRATION");
			// The same fixed literal is returned whether or not Login was called.
			return "fb_access_token";
		}
		
		public void LogActivity(string appName, string activity, string objectType, string objectUrl)
		{
			GameLog.Log("LogActivity - appName:" + appName + " activity:" + activity + " objectType:" + objectType + " objectUrl:" + objectUrl, "INTEGRATION");
		}
		
		public void PublishStream(string message, string picture, string name, string link, string caption, string description)
		{
			GameLog.Log("PublishStream - message:" + message + " picture:" + picture + " name:" + name + " link:" + link + " caption:" + caption + " description:" + description, "INTEGRATION");
		}
		
		public bool OpenUrl(string url, string sourceApplication)
		{
			GameLog.Log("OpenUrl - url:" + url + " sourceApplication:" + sourceApplication, "INTEGRATION");
			// False tells the caller the URL was not handled.
			return false;
		}
		
		public void FacebookCallback(string message)
		{
			GameLog.Log("InfoManager::FacebookCallback:" + message, "INTEGRATION");
		}
		
	}
}
