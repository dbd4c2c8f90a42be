/*
 * Routes requests by category. Children are stored under their Category, and GetResource forwards
 * to the child whose key equals the id's category. Preload and Cleanup visit every non-null child
 * in turn. GetNode and GetNodes check this node first and then search the children depth first.
 * The node's own Category is null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
	public class CategoryMapNode : AbstractResourceNode
	{
		public CategoryMapNode( string nodeName ) : base( nodeName, null ) {
		}
		
		public void AddChild( AbstractResourceNode node ) {
			// A later child with the same Category replaces the earlier one.
			ChildNodes[ node.Category ] = node;
		}
		
		public override IEnumerator GetResource< TType >( ResourceId id, ResourceReady< TType > successCallback, ResourceError errorCallback = null ) {
			if( !ChildNodes.ContainsKey( id.category ) ) {
				if( errorCallback != null ) {
					errorCallback( id, "category not found in tree: " + id.category + " asset id: " + id.assetId, false, null );
				}
				yield break;
			}
			
			var node = ChildNodes[ id.category ];
			if( node == null ) {
				if( errorCallback != null ) {
					errorCallback( id, "null node found for category: " + id.category + " asset id: " + id.assetId, false, null );
				}
				yield break;
			}
			
			var ie = node.GetResource( id, successCallback, errorCallback );
			// The null check lets a child return no iterator. Nested yields are passed up, so the
			// caller's coroutine waits on them.
			while( ie != null && ie.MoveNext() ) {
				yield return ie.Current;
			}
		}

		public override IEnumerator Preload( int requestedPriority = -1 ) {
			foreach( var node in ChildNodes.Values ) {
				if( node != null ) {
					var ie = node.Preload( requestedPriority );
					while( ie.MoveNext() ) {
						yield return ie.Current;
					}
				}
			}
		}

		public override void Cleanup( bool force, bool unloadAssets = true ) {
			foreach( var node in ChildNodes.Values ) {
				if( node != null ) {
					node.Cleanup( force, unloadAssets );
				}
			}
		}

		public override AbstractResourceNode GetNode( ResourceId id )
		{
			// Because Category is null, this matches only an id with a null category and this
			// node's name.
			if( base.GetNode( id ) != null ) {
				return this;
			}
			
			AbstractResourceNode node = null;
			// Returns the first match found, and the visiting order follows the dictionary's
			// enumeration.
			foreach( var child in this.ChildNodes.Values ) {
				node = child.GetNode( id );
				if( node != null ) {
					break;
				}
			}
			
			return node;
		}
		
		public override List< AbstractResourceNode > GetNodes( AbstractResourceNode.Matches match, List< AbstractResourceNode > store = null ) {
			store = base.GetNodes( match, store );
			foreach( var child in this.ChildNodes.Values ) {
				store = child.GetNodes( match, store );
			}
			return store;
		}
		
		protected readonly Dictionary< string, AbstractResourceNode > ChildNodes = new Dictionary< string, AbstractResourceNode >();
	}
}
