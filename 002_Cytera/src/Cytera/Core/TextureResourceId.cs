/*
 * Adds a texture size to the resource identity, so the same asset and category at Small and at
 * Normal are different keys. A process-wide cap limits which size a request may resolve to.
 */
namespace Cytera.Core
{
	using System;

	[Serializable]
	public class TextureResourceId : ResourceId
	{
		public enum Size
		{
			Small,
			Normal
		}
		
		/// <summary>
		/// Static and shared by every lookup. The size node clamps requests above it, so setting
		/// Small makes a Normal request resolve as Small.
		/// </summary>
		public static Size MaxAllowedSize = Size.Normal;
		
		public readonly Size TextureSize;
		
		public TextureResourceId(string assetId, string category, Size size = Size.Normal, int requestedPriority = -1) : base(assetId, category, requestedPriority)
		{
			this.TextureSize = size;
		}
		
		public override bool Equals(object obj)
		{
			// The argument must also be a TextureResourceId. The base Equals only checks the
			// argument against ResourceId, so it would match a texture id with the same asset and
			// category.
			TextureResourceId typedId = obj as TextureResourceId;
			if (typedId == null)
			{
				return false;
			}
			return string.CompareOrdinal(assetId, typedId.assetId) == 0 && string.CompareOrdinal(category, typedId.category) == 0 && this.TextureSize == typedId.TextureSize;
		}
		
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 31 + this.TextureSize.GetHashCode();
			return hash;
		}
	}
}
