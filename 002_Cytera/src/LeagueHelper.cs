/*
 * Static helpers for PvP leagues. They find the adjacent league above or below by official rating
 * bounds, queue the dialogs that go with league server messages, and build fake promotion,
 * demotion and season-end messages from JSON templates in Resources. The fake builders fill
 * "($NAME)" placeholders in the template text, log the result, parse it and add the message to the
 * player's server message manager. The PVP manager is fetched from the current player on every
 * access rather than stored.
 */
using System;
using UnityEngine;
using UScreen = Cytera.LaunchPadFramework.Screen;
using SimpleJSON;

public class LeagueHelper
{
	private static PVPManager pvpManager
	{
		get { return GameManager.Player.PVPManager(); }
	}

	public static LeagueInstance GetPreviousLeague(string leagueId)
	{
		LeagueInstance league = pvpManager.GetLeague(leagueId);

		// Leagues count as adjacent when their official ranges touch. The league below is the one
		// whose officialTop is exactly one under this league's OfficialBottom, e.g. a bottom of
		// 1200 matches a top of 1199. If no prototype matches, the result is null.
		LeaguePrototype leagueProto = GameManager.DataManager.GetLeagues().Find(obj => obj.officialTop == league.OfficialBottom - 1);

		if (leagueProto != null)
		{
			LeagueInstance previousLeague = pvpManager.GetLeague(leagueProto.id);
			return previousLeague;
		}

		return null;
	}

	public static LeagueInstance GetNextLeague(string leagueId)
	{
		LeagueInstance league = pvpManager.GetLeague(leagueId);
		// Mirror of the lookup above: the league whose officialBottom is one over this league's
		// OfficialTop.
		LeaguePrototype leagueProto = GameManager.DataManager.GetLeagues().Find(obj => obj.officialBottom == league.OfficialTop + 1);

		if(leagueProto != null)
		{
			LeagueInstance nextLeague = pvpManager.GetLeague(leagueProto.id);
			return nextLeague;
		}

		return null;
	}

	/*===========================================================================*/
	public static bool ShowLeagueRewardDialog()
	{
		LeagueInstance currentLeague = GameManager.Player.PVPManager().GetCurrentLeague();

		if(currentLeague != null)
		{
			// The next league can be null at the top of the ladder; it is still handed to the
			// dialog.
			LeagueInstance nextLeague = GetNextLeague(currentLeague.LeagueId);

			PVPLeagueRewardDialog dialog = GameManager.DialogManager.QueueDialog<PVPLeagueRewardDialog>(null);
			dialog.SetLeagues(currentLeague, nextLeague);
			// True means a dialog was queued; without a current league nothing is queued.
			return true;
		}

		return false;
	}

	/*===========================================================================*/
	public static void ShowDialogForMessage(BaseLeagueServerMessage message)
	{
		// Rewards are granted for every message before any dialog is chosen, including message
		// types that get no dialog.
		message.ExecuteRewards();

		if(message is LeaguePromotionMessage)
		{
			var messageAsPromotionMessage = message as LeaguePromotionMessage;

            var league = pvpManager.GetLeague(messageAsPromotionMessage.NewLeague);
			if (league != null)
			{
                // The dialog id carries the league id, giving one id per league.
                string dialogId = string.Format("DialogLeaguePromotion_{0}", league.LeagueId);
                PlacedInLeagueDialog dialog = GameManager.DialogManager.QueueDialog<PlacedInLeagueDialog>(dialogId);
                dialog.SetDialogInfo(messageAsPromotionMessage);
            }
		}
		else if(message is LeagueDemotionMessage)
		{
			var messageAsDemotionMessage = message as LeagueDemotionMessage;

			// As with promotion, an unknown new league means no dialog, although the rewards above
			// were already granted.
			var league = pvpManager.GetLeague(messageAsDemotionMessage.NewLeague);
			if (league != null)
			{
                string dialogId = string.Format("DialogLeagueDemotion_{0}", league.LeagueId);
                LeagueDemotedDialog demotedDialog = GameManager.DialogManager.QueueDialog<LeagueDemotedDialog>(dialogId);
				demotedDialog.SetDialogInfo(league);
			}
		}
        else if (message is SeasonEndMessage)
		{
			var messageAsSeasonEndMessage = message as SeasonEndMessage;

            // Season end uses the league string from the message directly, with no lookup, so it
            // always queues a dialog.
            string dialogId = string.Format("DialogSeasonEnd_{0}", messageAsSeasonEndMessage.League);
			PVPEndOfSeasonDialog dialog = GameManager.DialogManager.QueueDialog<PVPEndOfSeasonDialog>(dialogId);
			dialog.SetDialogInfo(messageAsSeasonEndMessage);
		}
	}

	public static void CreateFakePromotionMessage(bool beforeLogin = false)
	{
        LeagueInstance previousLeague = null;
        LeagueInstance currentLeague = pvpManager.GetCurrentLeague();

        if (currentLeague != null)
        {
            // previousLeague here holds the league the fake message promotes into: the one above
            // the current league, or "bronze1" when the player has no current league yet.
            previousLeague = GetNextLeague(currentLeague.LeagueId);
        }
        else
        {
            previousLeague = pvpManager.GetLeague("bronze1");
        }
        
        if(previousLeague != null)
		{
            // Without the template asset, no message is created.
            var jsonMessage = (TextAsset)Resources.Load("GameData/fakeLeaguePromotionMessage", typeof(TextAsset));

            if (jsonMessage != null)
            {
                string serverMessageText = jsonMessage.text;
                int messageID = GameConstants.RANDOM.Next(99999999);
                // beforeLogin places the timestamp 100 units before client start instead of 100
                // after.
                long timeStamp = NetworkUtils.Instance.ClientStartTime + (beforeLogin ? -100 : 100);
                
                //this is so the previous league is always a part of another cohort
                int positionChange = GameConstants.RANDOM.Next(1, previousLeague.MaxCohortSize) - 1;

                serverMessageText = serverMessageText.Replace("($ID)", messageID.ToString());
                serverMessageText = serverMessageText.Replace("($TIMESTAMP)", timeStamp.ToString());
                serverMessageText = serverMessageText.Replace("($POSITION_CHANGE)", positionChange.ToString());
                // CURRENT_LEAGUE receives the target league and PREVIOUS_LEAGUE the player's
                // current one, or an empty string when there is none.
                serverMessageText = serverMessageText.Replace("($CURRENT_LEAGUE)", previousLeague.LeagueId);
                serverMessageText = serverMessageText.Replace("($PREVIOUS_LEAGUE)", currentLeague != null ? currentLeague.LeagueId : string.Empty);

                Cytera.Core.GameLog.LogAlways(serverMessageText);
                
                JSONNode messageJSON = JSON.Parse(serverMessageText);

                LeaguePromotionMessage message = new LeaguePromotionMessage(messageJSON);
                GameManager.Player.ServerMessageManager().AddMessage(message);
            }
        }
	}

	public static void CreateFakeDemotionMessage(bool beforeLogin = false)
    {
		LeagueInstance league = pvpManager.GetCurrentLeague();

        if (league != null)
        {
            // nextLeague here holds the league below the current one, the one being demoted into.
            // No current league, or no league below, means no message.
            LeagueInstance nextLeague = GetPreviousLeague(league.LeagueId);
            
            if (nextLeague != null)
            {
                var jsonMessage = (TextAsset)Resources.Load("GameData/fakeLeagueDemotionMessage", typeof(TextAsset));

                if (jsonMessage != null)
                {
                    string serverMessageText = jsonMessage.text;
                    int messageID = GameConstants.RANDOM.Next(99999999);
                    long timeStamp = NetworkUtils.Instance.ClientStartTime + (beforeLogin ? -100 : 100);
                    // Ranges from 2 - MaxCohortSize up to 0, e.g. a cohort size of 50 gives -48 to
                    // 0.
                    int positionChange = 1 - GameConstants.RANDOM.Next(1, nextLeague.MaxCohortSize);
                    
                    serverMessageText = serverMessageText.Replace("($ID)", messageID.ToString());
                    serverMessageText = serverMessageText.Replace("($TIMESTAMP)", timeStamp.ToString());
                    serverMessageText = serverMessageText.Replace("($POSITION_CHANGE)", positionChange.ToString());
                    serverMessageText = serverMessageText.Replace("($CURRENT_LEAGUE)", nextLeague.LeagueId);
                    serverMessageText = serverMessageText.Replace("($PREVIOUS_LEAGUE)", league.LeagueId);

                    Cytera.Core.GameLog.LogAlways(serverMessageText);
                    
                    JSONNode messageJSON = JSON.Parse(serverMessageText);

                    LeagueDemotionMessage message = new LeagueDemotionMessage(messageJSON);
                    GameManager.Player.ServerMessageManager().AddMessage(message);
                }
            }
        }
	}

	public static void CreateFakeSeasonEndMessage(bool beforeLogin = false)
	{
		LeagueInstance league = pvpManager.GetCurrentLeague();

		var jsonMessage = (TextAsset)Resources.Load("GameData/fakeSeasonEndMessage", typeof(TextAsset));

		if (jsonMessage != null) 
        {
			string serverMessageText = jsonMessage.text;
			int messageID = GameConstants.RANDOM.Next(99999999);
			long timeStamp = NetworkUtils.Instance.ClientStartTime + (beforeLogin ? -100 : 100);
			// Four days in milliseconds (345,600,000, which fits in an int), added to ServerTime.
			long nextSeasonEnd = NetworkUtils.Instance.ServerTime + 4*24*60*60*1000;
			
			serverMessageText = serverMessageText.Replace("($ID)", messageID.ToString());
			serverMessageText = serverMessageText.Replace("($TIMESTAMP)", timeStamp.ToString());
			serverMessageText = serverMessageText.Replace("($NEXT_SEASON_END)", nextSeasonEnd.ToString());

            if (league != null)
            {
                // Random stats with exclusive upper bounds: position 1 to MaxCohortSize - 1, wins
                // 10 to 49, losses 1 to 29, and elo from OfficialBottom up to OfficialTop - 1.
                int positionNum = GameConstants.RANDOM.Next(1, league.MaxCohortSize);
    			int winsNum = GameConstants.RANDOM.Next(10,50);
    			int lossesNum = GameConstants.RANDOM.Next(1,30);
    			int elo = GameConstants.RANDOM.Next(league.OfficialBottom, league.OfficialTop);
    			
    			serverMessageText = serverMessageText.Replace("($LEAGUE)", league.LeagueId);
    			serverMessageText = serverMessageText.Replace("($POSITION)", positionNum.ToString());
    			serverMessageText = serverMessageText.Replace("($WINS)", winsNum.ToString());
    			serverMessageText = serverMessageText.Replace("($LOSSES)", lossesNum.ToString());
    			serverMessageText = serverMessageText.Replace("($ELO)", elo.ToString());
            }
            else
            {
                // Fixed sample values fill the template when the player has no current league.
                serverMessageText = serverMessageText.Replace("($LEAGUE)", "silver1");
                serverMessageText = serverMessageText.Replace("($POSITION)", "2");
                serverMessageText = serverMessageText.Replace("($WINS)", "101");
                serverMessageText = serverMessageText.Replace("($LOSSES)", "15");
                serverMessageText = serverMessageText.Replace("($ELO)", "1200");
            }

			// Next(0, 2) yields 0 or 1, so each record flag is set with even odds.
			bool bestLeague = GameConstants.RANDOM.Next(0,2) == 1;
			bool bestPlacement = GameConstants.RANDOM.Next(0,2) == 1;
			bool bestElo = GameConstants.RANDOM.Next(0,2) == 1;
			bool bestWins = GameConstants.RANDOM.Next(0,2) == 1;
			serverMessageText = serverMessageText.Replace("($BEST_LEAGUE)", bestLeague ? "true" : "false");
			serverMessageText = serverMessageText.Replace("($BEST_PLACE)", bestPlacement ? "true" : "false");
			serverMessageText = serverMessageText.Replace("($BEST_ELO)", bestElo ? "true" : "false");
			serverMessageText = serverMessageText.Replace("($BEST_WINS)", bestWins ? "true" : "false");

			Cytera.Core.GameLog.LogAlways(serverMessageText);
			
			JSONNode messageJSON = JSON.Parse(serverMessageText);

			SeasonEndMessage message = new SeasonEndMessage(messageJSON);
			GameManager.Player.ServerMessageManager().AddMessage(message);
		}
	}
}
