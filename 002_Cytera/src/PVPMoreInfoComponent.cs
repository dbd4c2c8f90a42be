/*
 * A single-button dialog holding one trophy-count label and one icon texture for each of six
 * league tiers, from bronze to champion.
 */
using UnityEngine;

public class PVPMoreInfoComponent : SingleButtonConstructedComponent
{
    public UILabel bronzeTrophyCount;
    public UILabel silverTrophyCount;
    public UILabel goldTrophyCount;
    public UILabel platinumTrophyCount;
    public UILabel diamondTrophyCount;
    public UILabel championTrophyCount;

    public UITexture bronzeTrophyIcon;
    public UITexture silverTrophyIcon;
    public UITexture goldTrophyIcon;
    public UITexture platinumTrophyIcon;
    public UITexture diamondTrophyIcon;
    public UITexture championTrophyIcon;
}
