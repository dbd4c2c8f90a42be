/*
 * Routes requests by asset name. Children are stored under their NodeName, and GetResource
 * forwards to the child whose key equals the id's assetId. When the name is absent, an optional
 * missing callback gets one chance to supply it before the lookup is repeated. Preload and Cleanup
 * visit every non-null child. GetNode and GetNodes check this node and then its children.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
	public class NameMapNode : AbstractResourceNode
	{
		private MissingCallback missingCallback;

		public NameMapNode( string nodeName, string category ) : base( nodeName, category ) {
		}
		
		public void AddChild( AbstractResourceNode node ) {
			// A later child with the same NodeName replaces the earlier one.
			childNodes[ node.NodeName ] = node;
		}
		
		public bool HasChildNamed( string name ) {
			return childNodes.ContainsKey( name );
		}

		public void SetMissingCallback( MissingCallback callback ) {
			missingCallback = callback;
		}

		public override IEnumerator GetResource< TType >( ResourceId id, ResourceReady< TType > successCallback, ResourceError errorCallback = null ) {
			if( !childNodes.ContainsKey( id.assetId ) ) {
				if (missingCallback != null) {
					// The callback runs synchronously. Only children it adds before returning, for
					// example through AddChild, are seen by the second check below.
					missingCallback (id, errorCallback);
					if( !childNodes.ContainsKey (id.assetId) ) {
						if( errorCallback != null ) {
							// This error is reported whether or not the missing callback already
							// used errorCallback itself.
							errorCallback (id, "name not found in tree: " + id.assetId, false, null);
						}
					    yield break;
					}
				} else {
					if( errorCallback != null ) {
						errorCallback( id, "name not found in tree: " + id.assetId, false, null );
					}
					yield break;
				}

			}
			
			var node = childNodes[ id.assetId ];

			var ie = node.GetResource( id, successCallback, errorCallback );
			while( ie != null && ie.MoveNext() ) {
				yield return ie.Current;
			}
		}

		public override IEnumerator Preload( int requestedPriority = -1 ) {
			foreach( var node in childNodes.Values ) {
				if( node != null ) {
					// Children are preloaded one after another, each finished before the next
					// starts, with the given priority passed on unchanged.
					var ie = node.Preload( requestedPriority );
					while( ie.MoveNext() ) {
						yield return ie.Current;
					}
				}
			}
		}

		public override void Cleanup( bool force, bool unloadAssets = true ) {
			foreach( var node in childNodes.Values ) {
				if( node != null ) {
					node.Cleanup( force, unloadAssets );
				}
			}
		}
		
		public override AbstractResourceNode GetNode( ResourceId id )
		{
			if( base.GetNode( id ) != null ) {
				return this;
			}
			
			AbstractResourceNode node = null;
			foreach( var child in this.childNodes.Values ) {
				node = child.GetNode( id );
				if( node != null ) {
					break;
				}
			}
			
			return node;
		}

		public override List< AbstractResourceNode > GetNodes( AbstractResourceNode.Matches match, List< AbstractResourceNode > store = null ) {
			store = base.GetNodes( match, store );
			foreach( var child in this.childNodes.Values ) {
				store = child.GetNodes( match, store );
			}
			return store;
		}
		
		protected Dictionary< string, AbstractResourceNode > childNodes = new Dictionary< string, AbstractResourceNode >();
	}
}
