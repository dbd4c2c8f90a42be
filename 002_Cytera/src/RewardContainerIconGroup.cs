/*
 * Shows exactly one icon, glow and border set matching a reward tier, after logging the tier to
 * the BATTLE channel.
 */
using UnityEngine;

public class RewardContainerIconGroup : MonoBehaviour
{
	public GameObject IconNormal;
	public GameObject IconRare;
	public GameObject IconLegendary;

	public GameObject GlowNormal;
	public GameObject GlowRare;
	public GameObject GlowLegendary;
	
	public GameObject BorderNormal;
	public GameObject BorderRare;
	public GameObject BorderLegendary;

  public void SetTier(int tier)
  {
	Cytera.Core.GameLog.Log("[RewardContainerIcon] Setting tier = " + tier, "BATTLE");

    // All nine objects are switched off first, so a previous tier's objects never stay visible
    // when the tier changes.
    IconNormal.SetActive(false);
    IconRare.SetActive(false);
    IconLegendary.SetActive(false);
    GlowNormal.SetActive(false);
    GlowRare.SetActive(false);
    GlowLegendary.SetActive(false);
    BorderNormal.SetActive(false);
    BorderRare.SetActive(false);
    BorderLegendary.SetActive(false);

    if (tier >= 3)
    {
      IconLegendary.SetActive(true);
      GlowLegendary.SetActive(true);
      BorderLegendary.SetActive(true);
    }
    else if (tier == 2)
    {
      IconRare.SetActive(true);
      GlowRare.SetActive(true);
      BorderRare.SetActive(true);
    }
    else
    {
      // Any tier below 2, including 1, 0 or negative values, falls back to the normal set, while 3
      // and above all show legendary.
      IconNormal.SetActive(true);
      GlowNormal.SetActive(true);
      BorderNormal.SetActive(true);
    }
  }
}
