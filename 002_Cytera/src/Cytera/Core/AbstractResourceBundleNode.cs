using UnityEngine;

using System;
using System.Collections;

using Cytera.Networking;

using Debug = Cytera.DebugLogging.Debug;


namespace Cytera.Core {
	public abstract class AbstractResourceBundleNode : AbstractResourceNode {
		protected readonly string assetPath;
		protected readonly int version;
		protected readonly WWWRequestPool pool;
		/// <summary>
		/// A value of -1 means no override; a priority passed to Preload takes precedence over this
		/// one.
		/// </summary>
		protected readonly int priorityOverride;
		
		protected AbstractResourceBundleNode( string nodeName, string category, string assetPath, int version, WWWRequestPool pool = null, int priorityOverride = -1 )
			: base( nodeName, category ) {
			this.assetPath = assetPath;
			this.version = version;
			this.pool = pool;
			this.priorityOverride = priorityOverride;
		}
		
			
		/// <summary>
		/// True when Unity's cache already holds this path at this version, so loading it would not
		/// need a download.
		/// </summary>
		public bool IsBundleCached() {
			return Caching.IsVersionCached( assetPath, version );
		}

		public bool allowCleanup = true;

		public override IEnumerator Preload( int requestedPriority = -1 ) {

			if( this.dependsOn != null ) {
				// The dependency is asked for one step behind the requested priority: a request of
				// 5 asks the dependency for 6, while -1 stays -1.
				var ie = dependsOn.Preload( (requestedPriority != -1) ? requestedPriority + 1: -1 );
				while( ie.MoveNext() )
					yield return ie.Current;
			}

			//wait for preloading to be complete in the case that we are already preloading the bundle
			while( loading )
				yield return null;

			// A failed load leaves preloaded false and the bundle null, so a later caller tries
			// the load again instead of returning here.
			if( preloaded || assetBundle != null ) {
				yield break;
			}

			loading = true;
			// Preloaded is set before the load finishes; callers that arrive in the meantime are
			// held by the loading loop above.
			preloaded = true;
			this.wwwError = null;

			if( this.pool != null ) {
				//if the object has already been loaded then it will, otherwise register a callback to catch it once it has

				var req = new PooledRequest( assetPath, version, 100 );
				// Pool requests start at priority 100. A passed priority replaces it, otherwise
				// priorityOverride does, and when both are -1 the 100 stays.
				if( requestedPriority != -1 || this.priorityOverride != -1 ) {
					req.priority = (requestedPriority != -1) ? requestedPriority : this.priorityOverride;
				}

				bool done = false;
				// The callback sorts the result into timeout, error, missing bundle or success.
				// Any failure clears preloaded so the next Preload tries again.
				req.callbacks.Add( ( www ) => {
					if( !www.isDone ) {
						this.wwwError = "Connection timed out.";
						this.preloaded = false;
						this.timedOut = true;
					} else if( !string.IsNullOrEmpty( www.error ) ) {
						this.wwwError = www.error;
						this.preloaded = false;
					} else if( www.assetBundle == null ) {
						this.wwwError = "Asset Bundle was missing.";
						this.preloaded = false;
					} else {
						this.assetBundle = www.assetBundle;
					}

					// Setting done on every outcome releases the polling loop below.
					done = true;
				} );

				pool.QueueRequest( req );
				while( !done )
					yield return null;
			}
			else {
				var www = WWW.LoadFromCacheOrDownload( assetPath, version );
				yield return www;

				// This path must clear loading itself because it exits before the shared reset at
				// the end.
				if( !string.IsNullOrEmpty( www.error ) ) {
					wwwError = www.error;
					www.Dispose();
					preloaded = false;
					loading = false;
					yield break;
				}

				this.assetBundle = www.assetBundle;
				www.Dispose();
			}
			
			loading = false;
		}
		
		/// <summary>
		/// Dependencies are cleaned with the same arguments even when this node's allowCleanup is
		/// false. Force ignores allowCleanup only for this node's own bundle.
		/// </summary>
		public override void Cleanup( bool force, bool unloadAssets = true ) {
			//cleanup the depedencies first
			if( this.dependsOn != null )
				dependsOn.Cleanup( force, unloadAssets );

			//allow cleaning up the bundle if you like
			if( force || allowCleanup ) {
				if( assetBundle != null ) {
					assetBundle.Unload( unloadAssets );
					GameObject.DestroyImmediate( assetBundle );
					assetBundle = null;
					// Clearing preloaded makes the next Preload fetch the bundle again.
					this.preloaded = false;
				}
			}
		}
		
		/// <summary>
		/// Replaces the shader of each material on a MeshRenderer with the shader that Shader.Find
		/// returns for the same name, and logs a warning when none is found. It then repeats for
		/// every child down the hierarchy. Objects that are neither GameObject nor Component are
		/// left untouched.
		/// </summary>
		protected void CleanMaterials( UnityEngine.Object obj ) {
			GameObject go = null;
			if( obj is GameObject ) {
				go = (GameObject)obj;
			}
			else if( obj is Component ) {
				go = ((Component)obj).gameObject;
			}
			else {
				return;
			}
			
			Renderer r = go.renderer;
			if( r is MeshRenderer ) {
				foreach( Material mat in r.materials) {
					string sh = mat.shader.name;
					Shader newShader = UnityEngine.Shader.Find( sh );
					if( newShader != null ) {
						mat.shader = newShader;
					}
					else {
						UnityEngine.Debug.LogWarning( "unable to refresh shader: " + sh + " in material " + mat.name );
					}
				}
			}
			
			for( int i = 0; i < go.transform.childCount; ++i ) {
				CleanMaterials( go.transform.GetChild( i ).gameObject );
			}
		}
		
		public void SetDependency( AbstractResourceNode bundle ) {
			this.dependsOn = bundle;
		}
		
		protected string wwwError = null;
		public string WWWError { get { return this.wwwError; } }

		protected bool loading = false;

		protected bool timedOut = false;
		public bool TimedOut {
			get { return this.timedOut; }
		}
		
		private bool preloaded = false;
		protected AssetBundle assetBundle = null;
		protected AbstractResourceNode dependsOn = null;
	}
}
