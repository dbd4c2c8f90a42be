using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using MiniJSON;
using Utils;

/// <summary>
/// Plans reminder notifications over a fixed number of time periods ahead, keeping non-urgent
/// messages inside the allowed daytime hours. Times are kept as minutes since 1970-01-01 in local
/// time.
/// </summary>
public class LocalNotificationManager 
{
	public const int MSEC_PER_SEC = 1000;
	public const int SEC_PER_MIN = 60;
	/// <summary>
	/// Equal to SEC_PER_MIN only because both are 60; MINUTES_PER_HOUR is the constant used in the
	/// time arithmetic.
	/// </summary>
	public const int MINS_PER_HOUR = SEC_PER_MIN;
	public const int HOURS_PER_DAY = 24;
	public const int MINUTES_PER_HOUR = 60;
	
	/// <summary>
	/// A notification with this priority is planned in every period, and it never uses up the
	/// per-period message budget.
	/// </summary>
	public const int PRIORITY_TO_PLAN_RECURSIVE = 1;
	
	public int _timePeriodHours;
	
	private int _maxPlanTimePeriods;  
	private int _delayBetweenMessagesMins;
	/// <summary>
	/// Allowed hours run from _allowTimeHoursBegin up to but not including _allowTimeHoursEnd; with
	/// 9 and 21, hours 9 to 20 are allowed.
	/// </summary>
	private int _allowTimeHoursBegin; // on this hour begins allowed time
	private int _allowTimeHoursEnd; // this hour already forbidden
	
	private bool _inicialised = false;
	private bool _showLocalNotification = false;
	
	private int _maxNotificationPerTime = 1;	// message to be shooten for each of local notification objects
	
	/// <summary>
	/// Keyed by priority, so notifications are planned in ascending priority order. Two active
	/// notifications with the same priority make Add throw.
	/// </summary>
	SortedList _localNotificationList = new SortedList();	// lot of local notifications managed by this manager
	
	
	public LocalNotificationManager()
	{
		GameLog.Log( "LocalNotificationManager", "LOCAL_NOTIFICATION");
	}
	
	public void Init()
	{
		object localNoteObj = GameManager.DataManager.GetLocalNotificationNode();
		// Without a config node, _inicialised stays false and Shedule only cancels.
		if( localNoteObj == null )
			return;
		
		Dictionary<string, object> localNote = localNoteObj as Dictionary<string, object>;
		
		_showLocalNotification = MiniJSONUtils.GetBoolVal(GetObjectFromNode(localNote, "showLocalNotification" ,"active" ), false);
		GameLog.Log( "Init:" + _showLocalNotification , "LOCAL_NOTIFICATION");	
		
		// When notifications are off, the manager still counts as initialised, so later Shedule
		// calls just cancel everything.
		if(_showLocalNotification == false )
		{
			_inicialised = true;
			return;
		}
		
		// A missing key reads as 0. A zero period length or period count makes Shedule plan
		// nothing.
		_timePeriodHours = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "timePeriodHours" ,"value" ),0);
		_maxNotificationPerTime = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "maxNotificationPerTime" ,"value" ), 0);
		
		_maxPlanTimePeriods = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "maxPlanTimePeriods" ,"value" ),0);
		_delayBetweenMessagesMins = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "delayBetweenMessagesMins" ,"value" ),0);
		
		_allowTimeHoursBegin = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "allowTimeHoursBegin" ,"value" ),0);
		_allowTimeHoursEnd = MiniJSONUtils.GetIntVal(GetObjectFromNode(localNote, "allowTimeHoursEnd" ,"value" ),0);
		
		GameLog.Log( "  _timePeriodHours:"                + _timePeriodHours , "LOCAL_NOTIFICATION");
		GameLog.Log( "  _maxNotificationPerTime:"         + _maxNotificationPerTime , "LOCAL_NOTIFICATION");
		GameLog.Log( "  _maxPlanTimePeriods:"             + _maxPlanTimePeriods , "LOCAL_NOTIFICATION");
		GameLog.Log( "  _delayBetweenMessagesMins:"       + _delayBetweenMessagesMins , "LOCAL_NOTIFICATION");
		GameLog.Log( "  _allowTimeHoursBegin:"            + _allowTimeHoursBegin , "LOCAL_NOTIFICATION");
		GameLog.Log( "  _allowTimeHoursEnd:"              + _allowTimeHoursEnd , "LOCAL_NOTIFICATION");
		
		
		// customize each individual local notification config
		_localNotificationList.Clear();
		// Only groups whose node is present are built, and each one decides for itself whether it
		// is active.
		if( localNote.ContainsKey( LocalNotificationEvent.NODE_NAME ) )
			RegisterNotification( new LocalNotificationEvent( localNote ) );
		
		if( localNote.ContainsKey( LocalNotificationLapsedPlayer.NODE_NAME ) )
			RegisterNotification( new LocalNotificationLapsedPlayer( localNote ) );
		
		if( localNote.ContainsKey( LocalNotificationDailyMission.NODE_NAME ) )
			RegisterNotification( new LocalNotificationDailyMission( localNote ) );

		if( localNote.ContainsKey( LocalNotificationRefillEnergy.NODE_NAME ) )
			RegisterNotification( new LocalNotificationRefillEnergy( localNote ) );
		
		if( localNote.ContainsKey( LocalNotificationShield.NODE_NAME ) )
			RegisterNotification( new LocalNotificationShield( localNote ) );

		if( localNote.ContainsKey( LocalNotificationLeague.NODE_NAME ) )
			RegisterNotification( new LocalNotificationLeague( localNote ) );
		// ADD NEW LocalNotification GROUP HERE
		
		_inicialised = true;
	}

	void RegisterNotification( ILocalNotification notification )
	{
		if( notification.IsActive() ) 
		{
			// registering local notification into sorted list
			_localNotificationList.Add( notification.GetPriority() ,  notification );
		}
	}
	
	public void Shedule()
	{
		GameLog.Log( "Shedule:" + _showLocalNotification , "LOCAL_NOTIFICATION");
		// Everything is cancelled first, so calling this again replaces the earlier plan instead
		// of stacking on it.
		Cancel(); // by default cancell all of notofications
		
		if(_showLocalNotification == false ||
		   _inicialised == false )
			return;
		
		double currTimeMins = getTimeMins();
	    double periodTimeBegin = currTimeMins;
		// Planning horizon example: 3 periods of 8 hours gives 3*8*60 = 1440 minutes from now.
		double maxPlannedTimeEnd = periodTimeBegin + _maxPlanTimePeriods * _timePeriodHours * MINUTES_PER_HOUR;
	
		// The loop only ends because periodTimeBegin grows; with _timePeriodHours at 0 the horizon
		// equals the start and the body never runs.
		while( periodTimeBegin < maxPlannedTimeEnd )
		{
			double periodTimeEnd = periodTimeBegin + _timePeriodHours * MINUTES_PER_HOUR ;
			
			SheduleForPeriod( periodTimeBegin , periodTimeEnd );
			
			periodTimeBegin = periodTimeEnd;
		}
	}
	
	
	public void Cancel()
	{
		GameLog.Log( "Cancel" , "LOCAL_NOTIFICATION");
		ServiceLocator.GetService<ILocalNotificationService>(false).CancelAllNotifications();
	}
	
	public int GetMaxAllowedHours()
	{
		// This is the end of the allowed window, the first hour that is no longer allowed.
		return _allowTimeHoursEnd ;
	}
	
	// Config Parsing Helper Statuc Functions
	public static object GetObjectFromNode( Dictionary<string, object> dict , string node , string key )
	{
		if( dict != null && dict.ContainsKey(node) )
		{
			Dictionary<string, object> nodeDict = (Dictionary<string, object>)dict[node];
			
			if(nodeDict != null && nodeDict.ContainsKey(key))
				return nodeDict[key];
		}
		
		return null;
	}
	
	// Debuging Functions
	public static String convertToString( double timeInMins )
	{
		DateTime date = new DateTime(1970,1,1);
		date = date.Date.AddMinutes( timeInMins );	
		return date.ToString();
	}
	
	void SheduleForPeriod( double startTime  ,  double endTime )
	{
		GameLog.Log( "SheduleForPeriod:" + convertToString(startTime) + " endTime:" + convertToString(endTime) , "LOCAL_NOTIFICATION");
		
		int messageShiftCnt = 0 ; // shifting relative current period , for concatenating messages with each other
		// Each period gets a fresh budget, so at most _maxNotificationPerTime non-recursive
		// notifications produce messages per period.
		int sheduledCnt = _maxNotificationPerTime; // message count, to be shooten on every period begin
		
		for(int i=0 ; i< _localNotificationList.Count ; i++)
		{
			ILocalNotification currNote = (ILocalNotification)_localNotificationList.GetByIndex(i);
			
			// some local notification could produce more message than we want, so shoot them , wo taking into account
			// counter of shooten messages, with condition that adding them will not produce oveflow for whole engine,
			// in that case break, even when starting all process
			if( ( sheduledCnt > 0 || currNote.GetPriority() == PRIORITY_TO_PLAN_RECURSIVE ) &&
			   SheduleForPeriodAccordingToPriority( currNote , startTime,endTime , ref messageShiftCnt ) &&
			   currNote.GetPriority() != PRIORITY_TO_PLAN_RECURSIVE )
				sheduledCnt--;
		}
	}
	
	/// <summary>
	/// Returns true only when the notification produced a message list (even an empty one). That
	/// tells the caller whether to spend budget.
	/// </summary>
	bool SheduleForPeriodAccordingToPriority( ILocalNotification localNotification , double startTime , double endTime , ref int messageShiftCnt)
	{		
		// on case priority != PRIORITY_TO_PLAN_RECURSIVE this function performance don't change anothing in current period	
		// on case priority == PRIORITY_TO_PLAN_RECURSIVE  , if it's time to changes , then uses _timePeriodHours to calculate next time
		List<LocalNotificationMessage> lnMessages = localNotification.GetMessage( startTime , endTime , _timePeriodHours );
		if( lnMessages != null )
		{
			for(int i = 0 ; i < lnMessages.Count ; i++)
			{
				// Silent notifications are moved into the allowed hours first; all others fire at
				// their exact time.
				if( localNotification.IsSilent() )
					SheduleWithAlign( lnMessages[i] );
				else
					Shedule( lnMessages[i] );
			}
			return true;
		}
		return false;
	}
	
	void Shedule(LocalNotificationMessage lnMessage)
	{
		// make relative in seconds to add shift
		GameLog.Log( "Shedule:" + convertToString(lnMessage.time) + " message:" + lnMessage.message, "LOCAL_NOTIFICATION");
		
		double elapsedTimeInMins = lnMessage.time;
		double currTimeMins = getTimeMins();
		
		// The service takes a delay relative to now. Example: a message at now+90 minutes becomes
		// 5400 seconds. Past times give a negative delay.
		elapsedTimeInMins -= currTimeMins;
	
		// converting minutes to seconds
		int timesInSecs = (int)(elapsedTimeInMins * SEC_PER_MIN);
		
		ServiceLocator.GetService<ILocalNotificationService>(false).SheduleLocalNotification(timesInSecs,lnMessage.message);
	}
	
	void SheduleWithAlign(LocalNotificationMessage lnMessage)
	{
		double timeInMins = lnMessage.time;
		
		DateTime date = new DateTime(1970,1,1);
		date = date.Date.AddMinutes( timeInMins );
		
		int hour = date.Hour;
		
		if( hour < _allowTimeHoursBegin )
		{
			// if message is being shooten befor allowed timepriods and there is not enough time to shoot it later this days , shift time to first
			// allowed hour on this day
			timeInMins += (_allowTimeHoursBegin - hour) * MINUTES_PER_HOUR;
		}
		else if( hour >= _allowTimeHoursEnd )
		{
			// opposit of previous align , reduce time to last allowed hour on this day
			timeInMins -= (hour - _allowTimeHoursBegin) * MINUTES_PER_HOUR;
			// add next day
			timeInMins += HOURS_PER_DAY * MINUTES_PER_HOUR ;
		}
		
		GameLog.Log( "  new aligned time:"   + convertToString(timeInMins), "LOCAL_NOTIFICATION");
		lnMessage.time = timeInMins;
		Shedule( lnMessage );
	}
	
	
	double getTimeMins()
	{
		// Uses local time on the same 1970 base as the message times, rounded to whole minutes.
		double timeInMins = System.Math.Round( (DateTime.Now - new System.DateTime(1970, 1, 1)).TotalMinutes );
		return timeInMins;
	}
}
