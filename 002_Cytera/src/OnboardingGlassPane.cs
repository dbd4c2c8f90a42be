/*
 * Two data-only components whose references are assigned in the inspector: an onboarding overlay's
 * blocker, roots and click reactor, and a suggestion's portrait and label.
 */
using UnityEngine;
using Cytera.Valrevex.MobileClient;
using BaseLib;

public class GlassPane : MonoBehaviour
{
	public GameObject blocker;
	public Transform highlightRoot;
	public Transform hoistRoot;
	public OnClickReactor defaultClickReactor;
}

public class OnboardingHighlightSuggestion : MonoBehaviour
{
	public UITexture portrait;
	public UILabel label;
}
