/*
 * Game Center stub that logs calls under GAME_CENTER and does no sign-in, achievement or
 * leaderboard work. It reports the user as authenticated yet returns empty strings for the user
 * id, domain and network code, so code gated on authentication goes on with blank identity values.
 */
using UnityEngine;


using Cytera.Core;

/// <summary>
/// Declared outside Cytera.Core, in the global namespace.
/// </summary>
public class NullGameCenterService : IGameCenterService
{
	public NullGameCenterService ()
	{
	}
	
	public void Init()
	{
		GameLog.Log("NullGameCenterService::Init", "GAME_CENTER");
	}
	
	public void SignIn()
	{
		GameLog.Log("NullGameCenterService::SignIn", "GAME_CENTER");
	}
	
	public void SignOut()
	{
		GameLog.Log("NullGameCenterService::SignOut", "GAME_CENTER");
	}
	
	public void UnlockAchievement(string achievementId)
	{
		GameLog.Log("NullGameCenterService::UnlockAchievement:" + achievementId, "GAME_CENTER");
	}
	
	public void AddScoreToLeaderboard(int score, string leaderboardId)
	{
		GameLog.Log("NullGameCenterService::AddScoreToLeaderboard:" + score + " leaderboardId:" + leaderboardId, "GAME_CENTER");
	}
	
	public void ShowAchievements()
	{
		GameLog.Log("NullGameCenterService::ShowAchievement", "GAME_CENTER");
	}
	
	public void ShowLeaderboard(string leaderboardId)
	{
		GameLog.Log("NullGameCenterService::ShowLeaderboard", "GAME_CENTER");
	}
	
	public bool IsUserAuthenticated()
	{
		GameLog.Log("NullGameCenterService::IsUserAuthenticated", "GAME_CENTER");
        // True, so authentication checks pass even though SignIn did nothing.
        return true;
	}
	
	public string GetUserId()
	{
		// This and the two getters below return empty strings without logging.
		return string.Empty;
	}
	
	public string GetUserDomain()
	{
		return string.Empty;
	}	
	public string GetExternalNetworkCode()
	{
		return string.Empty;
	}
	
	public void GameCenterCallback(string message)
	{
		GameLog.Log("NullGameCenterService::GameCenterCallback:" + message, "GAME_CENTER");
	}
}
