/*
 * Holds process-wide settings in one static Hashtable keyed by string. Set stores any object, and
 * each typed getter reads it back or returns the caller's default when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
	public class Configure
	{
		private static Hashtable _values = new Hashtable();

		public static void Set( string key, object value )
		{
			// Removing the key first lets Set overwrite an existing entry, since Hashtable.Add
			// throws on a duplicate key.
			if( _values.ContainsKey( key ) ) _values.Remove( key );
			_values.Add( key, value );
		}

		public static string GetString( string key, string defaultVal = null )
		{
			if( _values.ContainsKey( key ) ) return (string)_values[key];
			return defaultVal;
		}

		public static int GetInt( string key, int defaultVal = -1 )
		{
			// The unboxing cast needs the stored object to be exactly an int; a boxed long or a
			// string throws InvalidCastException.
			if( _values.ContainsKey( key ) ) return (int)_values[key];
			return defaultVal;
		}

		public static long GetInt64( string key, Int64 defaultVal = -1 )
		{
			if( _values.ContainsKey( key ) ) return (Int64)_values[key];
			return defaultVal;
		}

		public static float GetFloat( string key, float defaultVal = -1f )
		{
			if( _values.ContainsKey( key ) ) return (float)_values[key];
			return defaultVal;
		}

		public static bool GetBool( string key, bool defaultVal = false )
		{
			if( _values.ContainsKey( key ) ) return (bool)_values[key];
			return defaultVal;
		}
	}
}
