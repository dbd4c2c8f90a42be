using System;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using UnityEngine;

namespace Cytera.Networking
{
	/// <summary>
	/// One download, keyed by url. Every merged callback receives the same WWW, which is disposed
	/// right after.
	/// </summary>
	public class PooledRequest
	{
		/// <summary>
		/// 10 × 15 = 150 seconds.
		/// </summary>
		public const float StaleTimeoutSec = 10f * 15f;

		public const int PriorityHigh = 10000;
		public const int PriorityNormal = 100;
		public const int PriorityLow = 10;
		public const int PriorityLowest = 0;

		public string url;
		public int version;
		public int priority = PriorityNormal;
		public WWW www;
		public List< WWWCallback > callbacks = new List< WWWCallback >();
		/// <summary>
		/// This reads Unity's clock in a field initialiser, so instances must be created on the
		/// main thread.
		/// </summary>
		public float lastProgressTime = Time.realtimeSinceStartup;
		public float lastProgress;
		public int retryCount;
		public float lastRetryAt;

		public PooledRequest()
		{
		}

		public PooledRequest( string url, int version = 0, int priority = PriorityNormal )
		{
			this.url = url;
			this.version = version;
			this.priority = priority;
		}

		public void ProcessCallbacks()
		{
			foreach( WWWCallback cb in callbacks )
			{
				cb( www );
			}
			www.Dispose();
		}

		/// <summary>
		/// Keeps the higher priority and appends the callbacks. The source's url and version are
		/// dropped, so the first queued version wins.
		/// </summary>
		public void Merge( PooledRequest source )
		{
			this.priority = Mathf.Max( this.priority, source.priority );
			callbacks.AddRange( source.callbacks );
		}

		/// <summary>
		/// retryCount and lastRetryAt survive, so backoff carries across attempts.
		/// </summary>
		public void Reset()
		{
			if( www != null )
			{
				www.Dispose();
				www = null;
			}
			lastProgressTime = Time.realtimeSinceStartup;
			lastProgress = 0;
		}
	}

	public class WWWRequestPool : MonoBehaviour
	{
		/// <summary>
		/// Nine retries allow up to ten attempts.
		/// </summary>
		private const int MAX_RETRIES = 9;

		/**
		 * Max. number of simultaneous connections allowed by this pool.
		 */
		[NonSerialized]
		public int targetConcurrent = 3;
		/**
		 * Number of seconds without any progress before a request is considered stale.
		 * If a WWW instance doesn't progress at all during this time, it'll be re-queued
		 * with its original callbacks intact.
		 */
		[NonSerialized]
		public float secondsUntilStale = 30.0f;
		/**
		 * Quick lookup table for requests
		 */
		[NonSerialized]
		private readonly Dictionary< string, PooledRequest > trackingMap = new Dictionary< string, PooledRequest >();
		/**
		 * Requests sorted by request order
		 */
		[NonSerialized]
		private readonly List< PooledRequest > waiting = new List< PooledRequest >();
		/**
		 * All WWW instances currently processing
		 */
		[NonSerialized]
		private readonly List< PooledRequest > inProcess = new List< PooledRequest >();

		/**
		 * Add a request to the queue for execution
		 */
		public void QueueRequest( PooledRequest req )
		{
			// Requests are deduplicated by url while waiting or in flight. An entry leaves
			// trackingMap when it finishes, so a later request starts fresh.
			if( trackingMap.ContainsKey( req.url ) )
			{
				trackingMap[ req.url ].Merge( req );
			}
			else
			{
				trackingMap.Add( req.url, req );
				waiting.Add( req ); // New request in queue
			}
		}

		/**
		 * Returns total number of queued + in-flight requests
		 */
		public int Count
		{
			get { return waiting.Count + inProcess.Count; }
		}

		/**
		 * Clears the queue and cancels any in-flight downloads
		 */
		public void ClearPool()
		{
			// Callbacks are not invoked, so pending callers never hear back.
			foreach( PooledRequest req in inProcess )
			{
				if( req.www != null ) req.www.Dispose();
			}
			waiting.Clear();
			inProcess.Clear();
			trackingMap.Clear();
		}

		void Update()
		{
			//Any requests currently processing?
			if( inProcess.Any() )
			{
				// Iterate over in-process WWW instances first
				for( int i = 0; i < inProcess.Count; i++ )
				{
					PooledRequest req = inProcess[ i ];

					// Check if this request has started
					if( req.www == null )
					{
						// Requests moved in below only start here on the next frame. The cache
						// entry is keyed by url plus version.
						req.www = WWW.LoadFromCacheOrDownload( req.url, req.version );
					}
					// Check for completion
					else if( req.www.isDone )
					{
						// The entry must leave trackingMap before QueueRequest, or the retry would
						// merge into itself. i-- keeps the loop index valid after the removal.
						trackingMap.Remove( req.url );
						inProcess.RemoveAt( i-- );
						// Check for error and attempt retry if appropriate
						if( !string.IsNullOrEmpty( req.www.error ) )
						{
							// No retries for 4xx codes, for jar: urls, or for file: urls when
							// localResources is set.
							int statusCode = NetworkUtils.FindStatusCode( req.www.responseHeaders, 200 );
							// 4** should not be retried
							// See: http://en.wikipedia.org/wiki/List_of_HTTP_status_codes
							if( statusCode >= 400 && statusCode < 500 )
							{
								req.retryCount = MAX_RETRIES;
							}
							// Local files that fail to load are not retried
							else if( ( SWResourceServiceUtil.localResources && req.url.StartsWith( "file:", StringComparison.Ordinal ) ) || req.url.StartsWith( "jar:", StringComparison.Ordinal ) )
							{
								req.retryCount = MAX_RETRIES;
							}

							// Retry request if not max'd out
							if( req.retryCount < MAX_RETRIES )
							{
								req.retryCount++;
								req.Reset();
								QueueRequest( req );
								// The logged attempt is retryCount + 1, so the first retry logs
								// attempt 2.
								GameLog.Log( string.Format( "Retrying: {0}  [attempt {1}]", req.url, ( req.retryCount + 1 ) ), GameLog.TagNetworking );
								// Skipping ProcessCallbacks keeps all callbacks attached to the
								// requeued request.
								continue;
							}
						}
						// Call request callbacks
						req.ProcessCallbacks();
					}
					// Check for staleness
					else
					{
						float progress = req.www.progress;
						// Any change in progress resets the stall timer.
						if( !Mathf.Approximately( req.lastProgress, progress ) )
						{
							req.lastProgress = progress;
							req.lastProgressTime = Time.realtimeSinceStartup;
						}
						// A request is stale after secondsUntilStale (default 30) without
						// progress. Stalls are requeued without raising retryCount, so they do not
						// use up MAX_RETRIES.
						if( !req.www.isDone && req.lastProgressTime + secondsUntilStale <= Time.realtimeSinceStartup )
						{
							trackingMap.Remove( req.url );
							inProcess.RemoveAt( i-- );
							GameLog.Log( "Stale connection: " + req.url, GameLog.TagNetworking );
							req.Reset();
							QueueRequest( req );
						}
					}
				}
			}

			if( waiting.Any() ) //Any requests currently waiting?
			{
				// One timestamp is used for every backoff check in this frame.
				float now = Time.realtimeSinceStartup;

				// Then check for new requests
				while( waiting.Any() && inProcess.Count < targetConcurrent )
				{
					// Sorted highest priority first. OrderBy is stable, so equal priorities keep
					// queue order.
					IOrderedEnumerable< PooledRequest > sorted = waiting.OrderBy( p => -p.priority );

					bool move = false;
					// When one slot or fewer is free, a request with priority ≤ PriorityLow stops
					// the scan, and so does everything after it. With three slots, low requests
					// start only while fewer than two are running.
					foreach( PooledRequest p in sorted )
					{
						// Only the highest priority requests are going through when we've reached targetConcurrent-1
						if( p.priority <= PooledRequest.PriorityLow && targetConcurrent - inProcess.Count <= 1 ) break;

						// Failed requests will get throttled using a simple x^2 formula
						if( now > p.lastRetryAt + ( p.retryCount * p.retryCount * 0.15f ) )
						{
							// Reached only once now exceeds lastRetryAt + retryCount² × 0.15 s,
							// e.g. 1.35 s at retry 3 and 12.15 s at retry 9.
							p.Reset();
							p.lastRetryAt = now;
							inProcess.Add( p );
							waiting.Remove( p );
							move = true;
							break;
						}
					}
					// With nothing eligible, stop for this frame rather than looping forever.
					if( !move ) break;
				}
			}
		}
	}
}
