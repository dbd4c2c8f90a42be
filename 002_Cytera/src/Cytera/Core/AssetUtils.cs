/*
 * Turns asset paths into shorter names by slicing strings: either the part after "Resources/" with
 * no extension, or the last path segment.
 */
using System;

namespace Cytera.Core
{	
	public class AssetUtils
	{
		private const string RES_STRING = "Resources/";

		public AssetUtils ()
		{
		}

		public static string PathFromResources(string path)
		{
			// Example: "Assets/Resources/ui/icon.png" starts at index 17 and ends before the last
			// dot, giving "ui/icon".
			int local_length = path.IndexOf(RES_STRING, StringComparison.Ordinal) + RES_STRING.Length;
			int index = path.LastIndexOf(".", StringComparison.Ordinal);
			if(index > -1)
			{
				return path.Substring(local_length, index - local_length);
			}
			else
			{
				return path.Substring(local_length);
			}
		}

		public static string ResourceName(string assetWithPath, bool trimExtension = true)
		{
			int local_length = assetWithPath.LastIndexOf( "/", StringComparison.Ordinal ) + 1;
			int index = trimExtension? assetWithPath.LastIndexOf( ".", StringComparison.Ordinal ) : -1;
			if(index > -1)
			{
				return assetWithPath.Substring( local_length, index - local_length );
			}
			else
			{
				return assetWithPath.Substring( local_length );
			}
		}
	}	
}
