/*
 * Identifies a resource by asset id and category. A requested priority travels with it but takes
 * no part in identity.
 */
namespace Cytera.Core
{
	using System;

	[Serializable]
	public class ResourceId
	{
		public readonly string assetId;
		
		public readonly string category;

		public readonly int requestedPriority;
		
		public ResourceId(string assetId, string category, int requestedPriority = -1)
		{
			this.assetId = assetId;
			this.category = category;
			this.requestedPriority = requestedPriority;
		}
		
		public override bool Equals(object obj)
		{
			ResourceId typedId = obj as ResourceId;
			if (typedId == null)
			{
				return false;
			}
			// Ordinal comparison of asset id and category only. Two ids that differ only in
			// requestedPriority are equal and hash alike, so they act as one key.
			return string.CompareOrdinal(assetId, typedId.assetId) == 0 && string.CompareOrdinal(category, typedId.category) == 0;
		}
		
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 31 + assetId.GetHashCode();
			hash = hash * 31 + category.GetHashCode();
			return hash;
		}
	}
}
