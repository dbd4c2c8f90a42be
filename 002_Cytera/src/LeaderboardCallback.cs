/// <summary>
/// Called with a leaderboard once its entries are loaded.
/// </summary>
public delegate void LeaderboardCallback(LeaderboardInstance board);
