/*
 * Filters log output by tag: a message reaches the Unity console only when its tag is in a static
 * listen set or listen-all is on. Listen and Ignore add or remove tags, and IgnoreAll empties the
 * set. Log adds a Time.time prefix when the GAMELOG_TIMESTAMPS setting in Configure is true.
 * LogAlways and LogError skip the filter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cytera.Core
{
	public class GameLog
	{
		public const string TagDefault = "DEFAULT";
		public const string TagSystem = "SYSTEM";
		public const string TagNetworking = "NETWORKING";
		public const string TagIntegration = "INTEGRATION";
		public const string TagResources = "RESOURCES";
		public const string TagInAppShop = "IN_APP_SHOP";
		public const string TagGameCenter = "GAME_CENTER";
		public const string TagSound = "SOUND";
		public const string TagInstrumentation = "INSTRUMENTATION";
		public const string TagLocalNotification = "LOCAL_NOTIFICATION";
		public const string TagAgeGate = "AGE_GATE";
		public const string TagAnalytics = "ANALYTICS";

		// The names the config presets use for the same tags.
		public const string KEY_DEFAULT = TagDefault;
		public const string KEY_SYSTEM = TagSystem;
		public const string KEY_NETWORKING = TagNetworking;
		public const string KEY_INTEGRATION = TagIntegration;
		public const string KEY_RESOURCES = TagResources;
		public const string KEY_SOUND = TagSound;
		public const string KEY_INSTRUMENTATION = TagInstrumentation;
		public const string KEY_AGE_GATE = TagAgeGate;
		public const string KEY_TRANSACTIONS = "TRANSACTIONS";
		public const string KEY_LOADING = "LOADING";
		public const string KEY_ONBOARDING = "ONBOARDING";

		private static bool _listenAll = false;
		private static HashSet< string > _listenTags;

		static GameLog()
		{
			// Default-tagged messages are heard from the start, so plain Log calls print unless
			// Ignore or IgnoreAll drops that tag.
			_listenTags = new HashSet< string >();
			_listenTags.Add( TagDefault );
		}

		public static void Listen( params string[] tags )
		{
			for( int i = 0; i < tags.Length; i++ )
			{
				// A duplicate only draws a warning; adding it to the HashSet again does nothing,
				// so the tag is stored once.
				if( _listenTags.Contains( tags[i] ) )
				{
					Debug.LogWarning( string.Format( "[GameLog] Tried to add duplicate listen tag '{0}'", tags[i] ) );
				}

				Debug.Log( string.Format( "[GameLog] Tag [{0}] added to GameLog listeners", tags[i] ) );
				_listenTags.Add( tags[i] );
			}
		}

		public static void ListenAll( bool mode = true )
		{
			// When true, Log prints every tag regardless of the set; the set itself is kept, so
			// turning it off again restores the earlier filter.
			_listenAll = mode;
		}

		public static void Ignore( params string[] tags )
		{
			for( int i = 0; i < tags.Length; i++ )
			{
				if( _listenTags.Remove( tags[i] ) )
				{
					Debug.Log( string.Format("[GameLog] Tag [{0}] removed from listeners", tags[i]) );
				}
			}
		}

		public static void IgnoreAll()
		{
			_listenTags.Clear();
		}

		public static void Log( object message, string tag = "DEFAULT" )
		{
			if( _listenAll || _listenTags.Contains( tag ) )
			{
				if( Configure.GetBool( "GAMELOG_TIMESTAMPS" ) )
				{
					Debug.Log( string.Format( "{0} [{1}] {2}", UnityEngine.Time.time, tag, message ) );
				}
				else
				{
					Debug.Log( string.Format( "[{0}] {1}", tag, message ) );
				}
			}
		}

		public static void LogAlways( object message )
		{
			// Sent as a warning, so it still appears when every tag is ignored.
			Debug.LogWarning( message );
		}

		public static void LogError( object message )
		{
			Debug.LogError( message );
		}
	}
}
