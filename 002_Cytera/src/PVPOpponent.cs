using SimpleJSON;
using UnityEngine;

/// <summary>
/// Opponent data from the server or from the fake generator; the squad and best card are set after
/// construction.
/// </summary>
public class PVPOpponent 
{
	private string _playerId;
	private string _playerName;
	private int _playerLevel;
	private string _league;
	
	/// <summary>
	/// This default of 1000 is always overwritten, because both constructors assign _elo.
	/// </summary>
	private int _elo = 1000;
	private int _pvpMoney;
	private int _eloWin;
	private int _eloLoss;
	private int _winCount;
	private int _loseCount;
	
	private SquadPrototype _squad;
	
	private BaseCardInstance _bestCard;

	/// <summary>
	/// Creates a new PVP Opponent.
	/// </summary>
	/// <param name="id">The id of the player.</param>
	/// <param name="name">The name of the player.</param>
	/// <param name="level">The level of the player.</param>
	/// <param name="league">The league the player is in.</param>
	/// <param name="elo">The ranked ELO of the player.</param>
	/// <param name="pvpMoney">The amount of PVP money the user will lose if they lose against this opponent.</param>
	/// <param name="eloWin">The amount of ELO the user will earn if they win against this opponent.</param>
	/// <param name="eloLoss">The amount of ELO the user will lose if they lose against this opponent.</param>
	/// <param name="winCount">The number of times this opponent won PVP battles.</param>
	/// <param name="loseCount">The number of times this opponent lost PVP battles.</param>
	public PVPOpponent(string id,
		string name,
		int level,
		string league,
		int elo,
		int pvpMoney,
		int eloWin,
		int eloLoss,
		int winCount,
		int loseCount
	){
		_playerId = id;
		_playerName = name;
		_playerLevel = level;
		_league = league;
		
		_elo = elo;
		_pvpMoney = pvpMoney;
		_eloWin = eloWin;
		_eloLoss = eloLoss;
		_winCount = winCount;
		_loseCount = loseCount;
	}

	/// <summary>
	/// Creates a new PVP opponent from JSON data.
	/// </summary>
	/// <param name="data">The value of a node to be read by Simple.Json</param>
	public PVPOpponent(JSONNode data)
	{
		_playerId = (string)data["enemyId"];
		_playerName  = (string)data["name"];
		_playerLevel = data["level"].AsInt;
		_league = (string)data["league"];
		_elo = data["elo"].AsInt;
		// The server field pvpMoneyLose becomes PVPMoney, the amount lost on a defeat.
		_pvpMoney = data["pvpMoneyLose"].AsInt;
		_eloWin = data["eloWin"].AsInt;
		_eloLoss = data["eloLoss"].AsInt;
		_winCount = data["winCount"].AsInt;
		_loseCount = data["loseCount"].AsInt;
	}

	/// <summary>
	/// The id of the player.
	/// </summary>
	public string PlayerId
	{
		get{ return _playerId; }
	}

	/// <summary>
	/// The name of the player.
	/// </summary>
	public string Name
	{
		get{ return _playerName; }
	}

	/// <summary>
	/// The Squad of the player.
	/// </summary>
	public SquadPrototype Squad
	{
		get{ return _squad; }
	}

	/// <summary>
	/// The league the player is in.
	/// </summary>
	public string League
	{
		get{ return _league; }
	}

	/// <summary>
	/// The ranked ELO of the player.
	/// </summary>
	public int ELO
	{
		get{ return _elo; }
	}

	/// <summary>
	/// The level of the player.
	/// </summary>
	public int PlayerLevel
	{
		get{ return _playerLevel; }
	}

	/// <summary>
	/// The amount of PVP money the user will lose if they lose against this opponent.
	/// </summary>
	public int PVPMoney
	{
		get{ return _pvpMoney; }
	}

	/// <summary>
	/// The amount of ELO the user will earn if they win against this opponent.
	/// </summary>
	public int EloWin
	{
		get{ return _eloWin; }
	}

	/// <summary>
	/// The amount of ELO the user will lose if they lose against this opponent.
	/// </summary>
	public int EloLoss
	{
		get{ return _eloLoss; }
	}

	/// <summary>
	/// The number of times this opponent won PVP battles.
	/// </summary>
	public int WinCount
	{
		get{ return _winCount; }
	}

	/// <summary>
	/// The number of times this opponent lost PVP battles.
	/// </summary>
	public int LostCount
	{
		get{ return _loseCount; }
	}

	/// <summary>
	/// Gets the highest EL card on this player.
	/// </summary>
	public BaseCardInstance BestCard
	{
		get{ return _bestCard; }
	}

	/// <summary>
	/// Sets the squad on this player.
	/// </summary>
	/// <param name="squad">The squad to set.</param>
	public void SetSquad(SquadPrototype squad)
	{
		_squad = squad;
		// The best card is recomputed each time a squad is set; a card already stored is only
		// replaced by a card with a higher level.
		DetermineBestCard();
	}

	/// <summary>
	/// Sets the best card on this player.
	/// </summary>
	/// <param name="card">The card the best card should be set to.</param>
	public void SetBestCard(BaseCardInstance card)
	{
		_bestCard = card;
	}

	/// <summary>
	/// Determines and sets what the best card of this player should be.
	/// </summary>
	private void DetermineBestCard()
	{
		// Empty slots are null and are skipped.
		foreach(SquadCardPrototype v in _squad.slots)
		{
			if(v != null)
			{
				CardPrototype cardProto = GameManager.DataManager.GetCard(v.id);
				NPCCardInstance card = new NPCCardInstance(cardProto, v.level, -1);
				// On a tie in encounter level the earlier slot stays the best card.
				if(_bestCard == null || card.EncounterLevel > _bestCard.EncounterLevel)
				{
					_bestCard = card;
				}
			}
		}
	}
}
