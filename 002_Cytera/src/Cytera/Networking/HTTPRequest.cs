using System;
using System.Collections;
using Cytera.Core;
using UnityEngine;
using System.Linq;


namespace Cytera.Networking
{
	public delegate void RequestHandler( HTTPRequest request );

	public abstract class HTTPRequest
	{
		public static readonly int[] VALID_CODES = new[] { 100, 200 };
		public const int HTTP_STATUS_GENERAL_ERROR = 500;
		public const int HTTP_STATUS_ALL_CLEAR = 200;
		public const int HTTP_STATUS_ONE_HUNDRED = 100;

		public RequestHandler _onSuccess;
		public RequestHandler _onError;

		protected WWW _www;

		public abstract void Execute();
		public Hashtable Headers = new Hashtable();

		public string Error { get; set; }
		public string ResponseBody { get; set; }
		public string URL { get; set; }
		public int StatusCode { get; set; }

		public WWW wwwInstance
		{
			get { return _www; }
		}

		protected void HandleError( WWW www )
		{
			GameLog.LogAlways( "[HTTPRequest] FAILED TO LOAD " + URL + " [" + www.error + "] " + StatusCode );
			this.Error = www.error;

			if( OnError != null ) OnError( this );
		}

		public RequestHandler OnSuccess
		{
			get { return _onSuccess; }
			// Setting this property adds to the delegate instead of replacing it, so each
			// assignment appends another handler.
			set { _onSuccess += value; }
		}

		public RequestHandler OnError
		{
			get { return _onError; }
			set { _onError += value; }
		}

		protected void EvaluateResponse( HTTPRequest request, WWW www )
		{
			StatusCode = 200;
			try
			{
				// A WWW error that comes with a success code is forced to 500, so any error string
				// leads to the error path.
				StatusCode = NetworkUtils.FindStatusCode( www.responseHeaders, 200 );
				if( !string.IsNullOrEmpty( www.error ) && VALID_CODES.Contains( StatusCode ) )
				{
					StatusCode = 500;
				}
			}
			catch
			{
				GameLog.LogAlways( "[JSONRequest] Received error parsing status. Auto-fail." );
				StatusCode = 500;
			}
			if( !VALID_CODES.Contains( StatusCode ) )
			{
				HandleError( www );
			}
			else
			{
				// ResponseBody is set only on success; on failure, Error holds the WWW error text
				// instead.
				request.ResponseBody = www.text;

				if( request.OnSuccess != null ) request.OnSuccess( request );
			}
			www.Dispose();
		}

	}
}
