/*
 * Builds a GET URL from a base address and escaped query parameters, sends it with Unity's WWW,
 * and waits in a coroutine before handing the response to the shared evaluation in HTTPRequest.
 */
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

namespace Cytera.Networking
{
	public class GetRequest : HTTPRequest
	{
		public Dictionary< string, string > Params = new Dictionary< string, string >();

		public GetRequest( string url )
		{
			URL = url;
		}

		public override void Execute()
		{
			string url = URL;
			if( Params.Count > 0 )
			{
				url += "?";
				foreach( KeyValuePair< string, string > p in Params )
				{
					// Each pair ends with "&", so {a:1, b:2} yields "?a=1&b=2&".
					url += WWW.EscapeURL( p.Key ) + "=" + WWW.EscapeURL( p.Value ) + "&";
				}
			}

			DoRequest( url );
		}

		protected virtual void DoRequest( string urlWithParams )
		{
			if( Headers.Count == 0 )
			{
				_www = new WWW( urlWithParams );
			}
			else
			{
				_www = new WWW( urlWithParams, null, Headers );
			}

			ServiceLocator.GetService< ICoroutineService >( true ).ProcessWork( WaitForRequest( this, _www ) );
		}

		IEnumerator< WWW > WaitForRequest( GetRequest request, WWW www )
		{
			yield return www;
			EvaluateResponse( request, www );
		}
	}
}
