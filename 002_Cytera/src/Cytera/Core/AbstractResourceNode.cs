/*
 * Base for every node in a resource tree: each node has a name and category, answers lookups by
 * ResourceId, and can preload and clean up. Leaf nodes keep the single-node GetNode and GetNodes,
 * which map nodes override to search their children.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
	public abstract class AbstractResourceNode
	{
		public delegate bool Matches( AbstractResourceNode node );
		
		public readonly string NodeName;
		public readonly string Category;
		
		public List< string > dependentNodes = new List< string >();
		
		protected AbstractResourceNode( string nodeName, string category )
		{
			this.NodeName = nodeName;
			this.Category = category;
		}
		
		public virtual AbstractResourceNode GetNode( ResourceId id )
		{
			// Both parts are compared ordinally. Two nulls also compare equal, so a node with a
			// null Category matches an id whose category is null.
			if( String.CompareOrdinal( id.assetId, this.NodeName ) == 0 && String.CompareOrdinal( id.category, this.Category ) == 0 )
			{
				return this;
			}
			return null;
		}
		
		public virtual List< AbstractResourceNode > GetNodes( Matches match, List< AbstractResourceNode > store = null )
		{
			// A null store starts a new list. Composite nodes pass the same list down, so all
			// matches collect in one list.
			if( store == null ) {
				store = new List< AbstractResourceNode >();
			}
			if( match( this ) ) {
				store.Add( this );
			}
			return store;
		}
		
		public abstract IEnumerator GetResource< TType >( ResourceId id, ResourceReady< TType > successCallback, ResourceError errorCallback = null ) where TType : UnityEngine.Object;
		
		public virtual IEnumerator Preload( int requestedPriority = -1 ) {
			yield break;
		}

		public abstract void Cleanup( bool force, bool unloadAssets = true );
	}
}
