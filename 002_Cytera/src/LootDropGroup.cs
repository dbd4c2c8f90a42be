/*
 * Shows one treasure icon and its matching particle effect for a loot tier, after hiding all the
 * others.
 */
using UnityEngine;

/// <summary> Control the Loot Drop Icon via Animation(s) </summary>
public class LootDropGroup : MonoBehaviour {
    
    public GameObject CreditIcon;
    public GameObject TreasureIcon;
    public GameObject TreasureIconRare;
    public GameObject TreasureIconLegendary;
    
    public GameObject ParticleCreditTreasure;
    public GameObject ParticleRare;
    public GameObject ParticleLegendary;
    
    public Animation MainAnimation;

    public void SetTier( int tier )
    {	    
        Cytera.Core.GameLog.Log("[LootDropIcon] Setting tier = " + tier, "BATTLE");
 
        // Everything is turned off first so the previous tier's icon and particles never stay
        // visible after the tier changes.
        CreditIcon.SetActive( false );
        TreasureIcon.SetActive( false );
        TreasureIconRare.SetActive( false );
        TreasureIconLegendary.SetActive( false );
        
        ParticleCreditTreasure.SetActive( false );
        ParticleRare.SetActive( false );
        ParticleLegendary.SetActive( false );

        // Tier 3 or above shows legendary and tier 2 shows rare; any lower value, including zero
        // or negative, shows the plain treasure icon with the credit-treasure particles.
        if(tier >= 3)
        {
            TreasureIconLegendary.SetActive( true );
            ParticleLegendary.SetActive( true );
        }
        else if(tier == 2)
        {
            TreasureIconRare.SetActive( true );
            ParticleRare.SetActive( true );
        }
        else
        {
            TreasureIcon.SetActive( true );
            ParticleCreditTreasure.SetActive( true );
        }
    }
}
