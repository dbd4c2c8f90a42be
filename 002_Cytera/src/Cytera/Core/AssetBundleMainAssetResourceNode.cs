/*
 * Serves a bundle's main asset as the requested type. GetResource rejects an empty path or version
 * 0 and runs the inherited Preload inline. It reports any stored load error with its timeout flag.
 * Otherwise it casts the main asset, refreshes its shaders through CleanMaterials and hands it to
 * the success callback.
 */
using UnityEngine;
using System.Collections;

using Cytera.Networking;

using Debug = Cytera.DebugLogging.Debug;



namespace Cytera.Core
{
	public class AssetBundleMainAssetResourceNode : AbstractResourceBundleNode
	{
		public AssetBundleMainAssetResourceNode( string nodeName, string category, string assetPath, int version, WWWRequestPool pool = null, int priorityOverride = -1 )
			: base (nodeName, category, assetPath, version, pool, priorityOverride )
		{
		}
		
		public override IEnumerator GetResource< TType >( ResourceId id, ResourceReady< TType > successCallback, ResourceError errorCallback = null )
		{
			if( string.IsNullOrEmpty( assetPath ) ) {
				if( errorCallback != null ) {
					errorCallback( id, "Invalid Asset Path", false, null );
				}
				yield break;
			}
			if( version == 0 ) {
				if( errorCallback != null ) {
					errorCallback( id, "No versioning for asset bundle", false, null );
				}
				yield break;
			}
			
			var ie = Preload();
			while( ie.MoveNext() ) {
				yield return ie.Current;
			}
			
			if( !string.IsNullOrEmpty( this.wwwError ) ) {
				if( errorCallback != null ) {
					errorCallback( id, this.wwwError, this.timedOut, null );
				}
				yield break;
			}
			
			// The as-cast gives null for a wrong type, which ends in the error callback rather
			// than an exception.
			TType tmp = assetBundle.mainAsset as TType;
			if( tmp == null ) {
				if( errorCallback != null ) {
					errorCallback( id, "No asset of the requested type: " + typeof(TType), false, null );
				}
				yield break;
			}
			
			CleanMaterials( tmp );
			
			successCallback( id, tmp );
		}
	}
}
