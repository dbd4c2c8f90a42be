/*
 * Holds references for one league panel: a container and image, a title, trophy, reward-caption
 * and loot-bonus labels, three reward labels with three arrow sprites, and a first-reward
 * container with its card container and caption. It has no behaviour.
 */
using UnityEngine;
 
  
public class PVPRewardLeaguePanel : MonoBehaviour 
{
	public GameObject leagueContainer;
	public UITexture leagueImage;

	// Labels
	public UILabel leagueTitle;
	public UILabel leagueTrophies;
	public UILabel leagueRewardCaption;
	public UILabel leagueReward1;
	public UILabel leagueReward2;
	public UILabel leagueReward3;
	public UILabel leagueLootBonus;

	public UISprite rewardArrow1;
	public UISprite rewardArrow2;
	public UISprite rewardArrow3;

	public GameObject firstRewardContainer;
	public GameObject firstRewardCardContainer;
	public UILabel firstRewardCaption;
}
