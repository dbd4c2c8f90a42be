/*
 * Serves named assets from a bundle. It runs the same path, version and load checks as the
 * main-asset node, then turns the ResourceId's assetId into a name inside the bundle. It loads
 * that name with the requested type, refreshes its shaders and calls the success callback.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Cytera.Networking;

using Debug = Cytera.DebugLogging.Debug;

namespace Cytera.Core
{
	public class AssetBundleResourceNode : AbstractResourceBundleNode
	{
		/// <summary>
		/// Optional delegate that maps an assetId to the name stored in the bundle; when it is
		/// null, the file name without its extension is used.
		/// </summary>
		private readonly RewriteName rewrite = null;
		
		public AssetBundleResourceNode( string nodeName, string category, string assetPath, int version, RewriteName rewrite, WWWRequestPool pool = null, int priorityOverride = -1 )
			: base (nodeName, category, assetPath, version, pool, priorityOverride )
		{
			this.rewrite = rewrite;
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
			
			string assetName = id.assetId;
			if( this.rewrite != null ) {
				assetName = this.rewrite( assetName );
			}
			else {
				// For example, an assetId of "ui/icons/star.png" becomes "star".
				assetName = Path.GetFileNameWithoutExtension( assetName );
			}
			
			// A missing name and a type mismatch both produce null here, and both end in the error
			// callback with the name that was looked up.
			TType tmp = assetBundle.Load( assetName, typeof(TType)) as TType;
			if( tmp == null ) {
				if( errorCallback != null ) {
					errorCallback( id, "No asset of the requested type: " + typeof(TType) + " named " + assetName, false, null );
				}
				yield break;
			}
			
			CleanMaterials( tmp );
			
			successCallback( id, tmp );
		}
	}
}
