using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

namespace Cytera.Networking
{
	public class JSONRequest : HTTPRequest
	{
		protected WWWForm _form;

		public Dictionary< string, string > Params = new Dictionary< string, string >();

		public JSONRequest( string url, Dictionary< string, string > formParams )
		{
			URL = url;
			_form = new WWWForm();
			if( formParams != null )
			{
				foreach( KeyValuePair< string, string > field in formParams )
				{
					_form.AddField( field.Key, field.Value );
				}
			}
		}

		public override void Execute()
		{
			if( _form != null )
			{
				// If a header key is already in the form headers, Hashtable.Add throws, so callers
				// cannot override form headers this way.
				Hashtable headers = _form.headers;

				foreach( DictionaryEntry header in Headers )
				{
					headers.Add( header.Key, header.Value );
				}

				_www = new WWW( URL, _form.data, headers );
			}
			else
			{
				_www = new WWW( URL, null, Headers );
			}

			ServiceLocator.GetService< ICoroutineService >( true ).ProcessWork( WaitForRequest( this, _www ) );
		}

		IEnumerator< WWW > WaitForRequest( JSONRequest request, WWW www )
		{
			yield return www;
			EvaluateResponse( request, www );
		}
	}
}
