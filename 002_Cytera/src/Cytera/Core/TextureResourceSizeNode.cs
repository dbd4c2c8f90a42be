/*
 * Routes texture requests in a resource tree to one child node per texture size. GetResource
 * requires a TextureResourceId and picks a size through FindAppropriateSize. That size is clamped
 * by the global MaxAllowedSize and falls back to the other size when the requested one has no
 * child. GetResource then forwards the child's coroutine steps to its caller. Failures go to the
 * error callback with false and null. Preload and Cleanup fan out to the non-null children and
 * GetNodes to every child. GetNode instead matches the exact requested size, with no clamping or
 * fallback.
 */
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using Cytera.MobileNetwork;
using UnityEngine;

namespace Cytera.Core
{
	public class TextureResourceSizeNode : AbstractResourceNode
	{
		/// <summary>
		/// Holds at most one child per size. AddChild replaces any earlier child for that size, and
		/// a stored null is reported as an error when looked up.
		/// </summary>
		protected readonly Dictionary<TextureResourceId.Size, AbstractResourceNode> ChildNodes = new Dictionary<TextureResourceId.Size, AbstractResourceNode>();
		
		public TextureResourceSizeNode(string nodeName, string category) : base(nodeName, category)
		{
		}
		
		public void AddChild(AbstractResourceNode node, TextureResourceId.Size size)
		{
			ChildNodes[size] = node;
		}
		
		public override IEnumerator GetResource<TType>(ResourceId id, ResourceReady<TType> successCallback, ResourceError errorCallback = null)
		{
			TextureResourceId typedId = id as TextureResourceId;
			if (typedId == null)
			{
				if (errorCallback != null)
				{
					errorCallback(id, "invalid resource id, must be of type TextureResourceId.  asset id: " + id.assetId, false, null);
				}
			}
			else
			{
				TextureResourceId.Size resolvedSize = FindAppropriateSize(typedId.TextureSize);
				// This branch is reached when neither size has a child. For example, a Small
				// request with no Small child resolves to Normal, which is also absent.
				if (!ChildNodes.ContainsKey(resolvedSize))
				{
					if (errorCallback != null)
					{
						errorCallback(id, "Resource not found in tree: " + id.category + " asset id: " + id.assetId + " size: " + typedId.TextureSize, false, null);
					}
				}
				else
				{
					AbstractResourceNode childNode = ChildNodes[resolvedSize];
					if (childNode == null)
					{
						if (errorCallback != null)
						{
							errorCallback(id, "null node found for size: " + resolvedSize + " asset id: " + id.assetId, false, null);
						}
					}
					else
					{
						IEnumerator ie = childNode.GetResource<TType>(id, successCallback, errorCallback);
						// Drains the child coroutine inline and re-yields each value, so the
						// caller's coroutine runner waits on it. A null enumerator yields nothing
						// and calls neither callback here.
						while (ie != null && ie.MoveNext())
						{
							yield return ie.Current;
						}
					}
				}
			}
		}
		
		private TextureResourceId.Size FindAppropriateSize(TextureResourceId.Size requested)
		{
			// Enum order puts Small below Normal. For example, with MaxAllowedSize Small, a Normal
			// request is clamped to Small and uses Normal only if no Small child exists.
			if (TextureResourceId.MaxAllowedSize < requested)
			{
				requested = TextureResourceId.MaxAllowedSize;
			}
			switch (requested)
			{
			case TextureResourceId.Size.Small:
				if (ChildNodes.ContainsKey(TextureResourceId.Size.Small))
				{
					return TextureResourceId.Size.Small;
				}
				return TextureResourceId.Size.Normal;
			case TextureResourceId.Size.Normal:
				if (ChildNodes.ContainsKey(TextureResourceId.Size.Normal))
				{
					return TextureResourceId.Size.Normal;
				}
				else
				{
					return TextureResourceId.Size.Small;
				}
			// Reached only for values outside the two declared sizes; they are returned unchanged.
			default:
				return requested;
			}
		}
		
		public override IEnumerator Preload(int requestedPriority = -1)
		{
			foreach (AbstractResourceNode node in ChildNodes.Values)
			{
				if (node != null)
				{
					IEnumerator ie = node.Preload(requestedPriority);
					while (ie.MoveNext())
					{
						yield return ie.Current;
					}
				}
			}
		}
		
		public override void Cleanup(bool force, bool unloadAssets = true)
		{
			foreach (AbstractResourceNode node in ChildNodes.Values)
			{
				if (node != null)
				{
					node.Cleanup(force, unloadAssets);
				}
			}
		}
		
		public override AbstractResourceNode GetNode(ResourceId id)
		{
			if (id is TextureResourceId)
			{
				// A child is returned only when the base check accepts this node, and the size
				// must match a child key exactly.
				if (base.GetNode(id) != null)
				{
					TextureResourceId typedId = id as TextureResourceId;
					if (ChildNodes.ContainsKey(typedId.TextureSize))
					{
						return ChildNodes[typedId.TextureSize];
					}
				}
				return null;
			}
			return base.GetNode(id);
		}
		
		public override List<AbstractResourceNode> GetNodes(AbstractResourceNode.Matches match, List<AbstractResourceNode> store = null)
		{
			// This node's own match is added first, then each child's, all collected into the same
			// list.
			store = base.GetNodes(match, store);
			foreach (AbstractResourceNode child in ChildNodes.Values)
			{
				store = child.GetNodes(match, store);
			}
			return store;
		}
	}
}
