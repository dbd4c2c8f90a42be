using UnityEngine;
using System.Collections;

// This is the frame that show rewards from Level Up to the
// player. 
public class MissionLevelUpFrame : RewardDisplayFrame
{
    public void Activate()
	{
		// The subtitle shows the player's level at the time the frame opens.
		CardGridLabel.text = GameManager.TextManager.GetText("BATTLE_COMP_LEVELUP_SUBTITLE", "Level", GameManager.Player.LevelManager().Level.ToString());
		StartCoroutine(ShowFirstRewards());
	}

	private IEnumerator ShowFirstRewards()
	{
		// Wait for the other widgets to get started.
		yield return null;
		GameManager.EventManager.QueueEvent(new FullScreenTextEvent(GameManager.TextManager.GetText("RANK_UP"), FlyText.Style.BONUS));
		// Each call shows the next batch and refreshes the bottom buttons.
		ShowNextRewards();
	}
	
	public void ShowNextRewards()
	{
		ShowRewards();
		MissionCompleteFrame.Instance.ShowButtons();
	}
	
	/// <summary>
	/// Never open card packs on the level up frame
	/// </summary>
	public override bool TapToOpen()
	{
		return false;
	}
}
