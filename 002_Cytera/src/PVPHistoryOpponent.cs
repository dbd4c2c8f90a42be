/// <summary>
/// One entry from the battle or revenge history, keeping its result, rating change and time.
/// </summary>
public class PVPHistoryOpponent 
{
	private bool _enemyWon;
	private int _eloDiff;
	private long _timestamp;
	private PVPOpponent _opponent;
	private PVPHistoryType _historyType;

	/// <summary>
	/// Creates a new PVP History Opponent to store the information of previously faced PVP players.
	/// </summary>
	/// <param name="opponent">The opponent that had played against this player.</param>
	/// <param name="historyType">This history type represents what this type of revenge is.</param>
	/// <param name="enemyWon">If true then the enemy won against the user, otherwise the user won.</param>
	/// <param name="eloDiff">The ELO drop or increase from this battle.</param>
	/// <param name="timestamp">The amount of time in milliseconds since January 1st 1970 when this battle was played.</param>
	public PVPHistoryOpponent(PVPOpponent opponent, PVPHistoryType historyType, bool enemyWon, int eloDiff, long timestamp)
	{
		_opponent = opponent;
		_historyType = historyType;
		_enemyWon = enemyWon;
		_eloDiff = eloDiff;
		_timestamp = timestamp;
	}

	/// <summary>
	/// Gets or sets the opponent this history represents.
	/// </summary>
	public PVPOpponent Opponent
	{
		get{ return _opponent; }
		// This is writable so a revenge match can replace the opponent with fresh server data.
		set{ _opponent = value; }
	}

	/// <summary>
	/// The type of history this represents.
	/// </summary>
	public PVPHistoryType HistoryType
	{
		get{ return _historyType; }
	}

	/// <summary>
	/// If true the user lost to this opponent,
	/// if false the user won against this opponent.
	/// </summary>
	public bool EnemyWon
	{
		get{ return _enemyWon; }
	}

	/// <summary>
	/// The amount the plays ELO changes as a result of partaking in this fight.
	/// </summary>
	public int EloDiff
	{
		get{ return _eloDiff; }
	}

	/// <summary>
	/// The amount of time in milliseconds since January 1st 1970 this history occurred.
	/// </summary>
	public long Timestamp
	{
		get{ return _timestamp; }
	}
}
