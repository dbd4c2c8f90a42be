/*
 * Static helpers for store presentation. They instantiate crate display objects and wire their
 * card link points, set rendering layers across a hierarchy, and decide from language, region,
 * locale and the age gate whether AllowTapjoy allows that feature. GetCrateObject loads a prefab
 * by the store item's image path and then branches. A crate with a CrateCardLink gets its model
 * built and its containers rebound; any other crate has its animation stopped.
 */
using UnityEngine;
using Cytera.Core;

public class StoreHelper
{
	public static GameObject GetCrateObject(IPurchasableItem storeItem)
	{
		GameObject crate = null;

		// Returns null when no resource exists at the image path.
		GameObject crateItem = Resources.Load(storeItem.GetImage(), typeof(GameObject)) as GameObject;
		if (crateItem != null)
		{
			crate = GameObject.Instantiate(crateItem) as GameObject;

			CrateCardLink ccl = crate.GetComponent<CrateCardLink>();
			if (ccl != null)
			{
				InitializeCardLink(ccl);
			}
			else if ( crate.animation != null )
			{
				// Stops the crate's own animation so it does not play on spawn; this applies only
				// to crates without a card link.
				crate.animation.playAutomatically = false;
				crate.animation.Stop();
			}

			// A crate with a card link ends with identity rotation, and any other crate uses Euler
			// angles (270, 90, 0).
			ResetRotation(crate, new Vector3(270, 90));
		}

        return crate;
	}
	
	private static void InitializeCardLink(CrateCardLink link)
	{
        GameObject modelObject = GameObject.Instantiate(link._CrateObject) as GameObject;
		// The model becomes a child of the link object, and its animation is stopped so it does
		// not start by itself.
		modelObject.transform.parent = link.transform;
		
		modelObject.animation.playAutomatically = false;				
		modelObject.animation.Stop();
		
		// Each container is replaced by a new node found by the template's name under the model,
		// and becomes null when no such child exists.
		link._LeftCardContainer = FindCardLink(modelObject, link._LeftCardContainer);
		link._MiddleCardContainer = FindCardLink(modelObject, link._MiddleCardContainer);
		link._RightCardContainer = FindCardLink(modelObject, link._RightCardContainer);
	}

	public static Transform FindCardLink(GameObject parent, Transform template)
	{
        // The lookup uses only the template's name, so the model must have a child named the same.
        Transform link = parent.transform.FindChild(template.name);
        if( link != null )
        {
            GameObject nub = new GameObject( "nub" );
            nub.transform.SetParentWithoutTransforming( link );

            return nub.transform;
        }
        
        return null;
	}
	
	public static void ResetRotation(GameObject objectToTransfer, Vector3 euler)
	{
		CrateCardLink ccl = objectToTransfer.GetComponent<CrateCardLink>();
		if (ccl != null)
		{
			objectToTransfer.transform.localRotation = Quaternion.identity;
		}
		else
		{
			objectToTransfer.transform.localRotation = Quaternion.Euler(euler);
		}
	}

	/// <summary>
	/// Returns false as soon as any check hits: preferred language, region, or locale matching DE,
	/// or the age gate refusing. Only when all checks pass does it return true.
	/// </summary>
	public static bool AllowTapjoy()
	{
        string preferredLanguage = ServiceLocator.GetService<IPlatformService>(true).GetPreferredLanguage();
		if (CheckForLangOrRegion(preferredLanguage, "DE"))
		{
			return false;
		}
        string region = ServiceLocator.GetService<IPlatformService>(true).GetRegion();
		if (CheckForLangOrRegion(region, "DE"))
		{
			return false;
		}
		string locale = LocaleData.GetLocaleString();
		// The full locale "de_DE" is matched exactly before the looser prefix and suffix test.
		if (string.Compare(locale, "de_DE", System.StringComparison.Ordinal) == 0)
		{
			return false;
		}
		if (CheckForLangOrRegion(locale, "DE"))
		{
			return false;
		}
		
		if (GameManager.AgeGateManager.IsTapjoyAllowed() == false)
		{
			return false;
		}
		return true;
	}
	
	private static bool CheckForLangOrRegion(string source, string lang)
	{
		// Matching ignores case. A source hits when it equals the code, starts with it, or, if
		// longer than two characters, ends with it. For example, "de-AT" hits on its prefix and
		// "en_DE" on its suffix.
		source = source.ToUpper();
		lang = lang.ToUpper();
		
		if (string.CompareOrdinal(source, lang) == 0)
		{
			return true;
		}
		
		if (string.CompareOrdinal(source.Substring(0, 2), lang) == 0)
		{
			return true;
		}
		
		if (source.Length > 2 )
		{
			if (string.CompareOrdinal(source.Substring(source.Length - 2), lang) == 0)
			{
				return true;
			}				
		}
		
		return false;
	}

	public static void SetLayer(Transform parent, int layer)
	{
		// Recurses depth-first, so every descendant is set to the layer, and the node itself last.
		for(int i = 0; i < parent.childCount; i++)
		{
			SetLayer	(parent.GetChild(i), layer);
		}
		
		parent.gameObject.layer = layer;
	}
}
