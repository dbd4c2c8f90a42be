using System;
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
	//This node is used to dynamically swap a child node for use. This is useful for switching environments or things like foreign language assets.
	//This is typically the top most node or abstract path node and targets either a NameMapNode or a CategoryMapNode and the root on the other end of the switch.
	public class SwitchNode< TNodeType > : AbstractResourceNode where TNodeType : AbstractResourceNode
	{
		public SwitchNode( string nodeName, string category ) : base( nodeName, category ) {
		}
		
		/// <summary>
		/// Duplicates are not checked, and the first child added becomes the target until
		/// SetCurrentTarget picks another.
		/// </summary>
		public void AddChild( TNodeType node ) {
			childNodes.Add( node );
			
			//we need to have a valid value after adding the first value in case the user never calls set current
			if( this.currentTarget == null ) {
				this.currentTarget = node;
			}
		}

		//sets the target child node given a predicate function filter for the node in question
		//we can do this for things like language
		public bool SetCurrentTarget( Predicate< TNodeType > p ) {
			// When nothing matches, the current target stays unchanged and false is returned.
			var found = this.childNodes.Find( p );
			if( found != null ) {
				this.currentTarget = found;
				return true;
			}
			
			return false;
		}
		
		//returns the typed child matching a predicate
		public TNodeType GetChild( Predicate< TNodeType > p ) {
			return this.childNodes.Find( p );
		}
		
		public override IEnumerator GetResource< TType >( ResourceId id, ResourceReady< TType > successCallback, ResourceError errorCallback = null ) {
			if( this.currentTarget == null ) {
				if( errorCallback != null ) {
					errorCallback( id, "target not currently set on switch node: " + this.NodeName + " switch node category: " + this.Category, false, null );
				}
				yield break;
			}

			var ie = this.currentTarget.GetResource( id, successCallback, errorCallback );
			while( ie != null && ie.MoveNext() ) {
				yield return ie.Current;
			}
		}

		/// <summary>
		/// Only the current target is preloaded; the other children stay unloaded.
		/// </summary>
		public override IEnumerator Preload( int requestedPriority = -1 ) {
			if( this.currentTarget != null ) {
				var ie = this.currentTarget.Preload( requestedPriority );
				while( ie.MoveNext() )
					yield return ie.Current;
			}
		}


		/// <summary>
		/// Only the current target is cleaned up, so switch the target after Cleanup if the old
		/// bundles must be freed.
		/// </summary>
		public override void Cleanup( bool force, bool unloadAssets = true ) {
			if( this.currentTarget != null ) {
				this.currentTarget.Cleanup( force, unloadAssets );
			}
		}

		/// <summary>
		/// Lookup searches every child, not only the current target, so a node can be found even
		/// when it is not in use.
		/// </summary>
		public override AbstractResourceNode GetNode( ResourceId id )
		{
			if( base.GetNode( id ) != null ) {
				return this;
			}
			
			AbstractResourceNode node = null;
			foreach( var child in this.childNodes ) {
				node = child.GetNode( id );
				if( node != null ) {
					break;
				}
			}
			
			return node;
		}

		/// <summary>
		/// Every child is gathered, whether or not it is the current target.
		/// </summary>
		public override List< AbstractResourceNode > GetNodes( AbstractResourceNode.Matches match, List< AbstractResourceNode > store = null ) {
			store = base.GetNodes( match, store );
			foreach( var child in this.childNodes ) {
				store = child.GetNodes( match, store );
			}
			return store;
		}
		
		protected TNodeType currentTarget = null;
		
		protected List< TNodeType > childNodes = new List< TNodeType >();
	}
}
