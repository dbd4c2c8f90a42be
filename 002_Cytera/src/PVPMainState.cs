/*
 * Entering the PvP main state sets the title, shows and activates the main frame, and runs the PvP
 * message check; it then offers the league reward dialog at most once per day. Back goes to
 * mission world select, and hint opens the league info dialog.
 */
using System;
using UnityEngine;

public class PVPMainState : BasePVPContext
{
	public const string LEAGUE_REWARDS_KEY = "LeagueRewardsLastShown";

	public PVPMainState ()
	{
	}

	public override SceneContextId ContextId
	{
		get { return SceneContextId.PVPMain; }
	}

	public override void EnterState (SceneContextId previousContext)
	{
		
		TitleBar.SetText( GameManager.TextManager.GetText("PVP_MAIN_TITLE", true), null, false);

		PVPSceneManager.Instance.SwapFrames (PVPSceneManager.Instance.PVPMainFrame.gameObject);
		PVPSceneManager.Instance.PVPMainFrame.Activate();
		
		GameManager.Player.PVPManager().CheckAndShowMessage(true);
		
		//check if rewards have been shown today
		String lastShownDate = PlayerPrefs.GetString(LEAGUE_REWARDS_KEY);
		// Server time is read as milliseconds after the Unix epoch. The short date string follows
		// the current culture and is saved only when the dialog reports it was shown.
		DateTime now = new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(NetworkUtils.Instance.ServerTime);
		if( lastShownDate.CompareTo(now.ToShortDateString()) != 0 )
		{
			if(LeagueHelper.ShowLeagueRewardDialog())
			{
				PlayerPrefs.SetString(LEAGUE_REWARDS_KEY, now.ToShortDateString());
				PlayerPrefs.Save();
			}
		}
		
	}
	

	public override void HandleHintButton ()
	{
		GameManager.DialogManager.ForceDialog<PVPLeagueInfoDialog>();
	}

	public override bool HandleBackButton ()
	{
		GameManager.EventManager.QueueEvent (new ChangeUIStateEvent (new MissionWorldSelectContext (), false));
		return true;
	}
}
