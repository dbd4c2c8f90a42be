using SimpleJSON;
using Cytera.Core;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Builds opponents from server JSON, or builds fake opponents and squads for display only.
/// </summary>
public class PVPOpponentGenerator 
{
	public const string PVPLogTag = "PVPSquadGen";
	public const int SQUAD_SIZE = 4;
	/// <summary>
	/// Fake squads use only cards from these two factions.
	/// </summary>
	private static string[] AllowedFactions = new string[] { FactionType.NEUTRAL.ToString(), FactionType.REBEL.ToString() };

	public PVPOpponentGenerator ()
	{
	}

	/// <summary>
	/// Generates a History Opponent based on the Square 
	/// bracket values in one of the History responses.
	/// </summary>
	/// <returns>A newly generated history opponent.</returns>
	/// <param name="data">The JSON object from the server.</param>
	/// <param name="historyType">The type of history the user represents.</param>
	public static PVPHistoryOpponent GenerateHistoryOpponent(JSONNode data, PVPHistoryType historyType)
	{
		PVPOpponent o = new PVPOpponent(data);
		BaseCardInstance card = GetCardInstanceFromData(data["bestCard"]);
		o.SetBestCard(card);
		long timestamp = (data["timestamp"]).AsLong;
		bool enemyWon = (data["enemyWon"]).AsBool;
		int eloDiff = (data["eloDiff"]).AsInt;
		PVPHistoryOpponent q = new PVPHistoryOpponent(o, historyType, enemyWon, eloDiff, timestamp);
		return q;
	}

	/// <summary>
	/// Generates PVP opponent based on data from the server.
	/// </summary>
	/// <param name="response">The JSON response from the server.</param>
	/// <returns>A PVPOpponent filled with the information specified from the server.</returns>
	public static PVPOpponent GenerateOpponentFromServer(JSONNode response)
	{
		JSONNode data = response["data"];
		PVPOpponent opponent = new PVPOpponent(data);
		SquadPrototype sp = new SquadPrototype();
		Dictionary<int, SquadCardPrototype> cardMap = new Dictionary<int, SquadCardPrototype>();
		// Cards are keyed by inventory id so that squad slots, which list ids, can be resolved.
		foreach(JSONNode aCard in data["cards"].AsArray)
		{
			BaseCardInstance instanceCard = GetCardInstanceFromData(aCard);
			if(instanceCard != null)
			{
				SquadCardPrototype aSqpCard = new SquadCardPrototype();
				aSqpCard.id = instanceCard.GetPrototypeId();
				aSqpCard.level = instanceCard.Level;
				aSqpCard.startEL = 1;
				// Dictionary.Add throws if two cards share an inventory id.
				cardMap.Add(instanceCard.Id, aSqpCard);
			}
		}
		
		// Only the first squad is read; the break at the end of the loop stops after one pass.
		foreach(JSONNode aSquad in data["squads"]["squads"].Childs)
		{
			int currentSlot = 0;
			foreach(JSONNode aSlot in aSquad["slots"].AsArray)
			{
				int id = aSlot.AsInt;
				// Slot ids with no matching card are skipped, and later cards move down to fill
				// the gap.
				if(cardMap.ContainsKey(id))
				{
					sp.slots[currentSlot] = cardMap[id];
					currentSlot++;
				}
			}
			break;
		}
		opponent.SetSquad(sp);
		return opponent;
	}

	/// <summary>
	/// Generates a base card instance from node data from a squad JSON object.
	/// </summary>
	/// <returns>The newly generated card data thats from the node.</returns>
	/// <param name="node">The node to get the information of.</param>
	public static BaseCardInstance GetCardInstanceFromData(JSONNode node)
	{
		if(node != null)
		{
			int inventoryId = node["id"].AsInt;
			int xp = node["xp"].AsInt;
			string prototypeId = (string)node["prototypeId"];
			
			if(prototypeId != null)
			{
				CardPrototype cp = GameManager.DataManager.GetCard(prototypeId);
				return new PlayerCardInstance(cp, xp, inventoryId);
			}
		}
		// Logged when the node is null or has no prototypeId.
		GameLog.LogAlways("[PVPOpponentGenerator] Could not find opponent with data: " + (string)node);
		return null;
	}

	/// <summary>
	/// Generates a fake PVP opponent to fight against.
	/// </summary>
	/// <param name="pvpInstance">
	/// The revenge instance to take the opponent from.
	/// If null then this is a new opponent,
	/// otherwise it will be the specified opponent.</param>
	public static PVPOpponent GenerateFakeOpponent(PVPRevengeInstance pvpInstance = null)
	{
		Player p = GameManager.Player;
		PVPOpponent o = null;
		
		if(pvpInstance != null)
		{
			o = pvpInstance.GetOpponent();
		}
		else
		{
			string playerId = "FAKE_CLIENT_PLAYER";
			string playerName = GenerateFakeName();
			int playerLevel = p.Level;
			
			// The money value is 0 to 4, and the rating is 500 to 2499.
			int pvpMoney = GameConstants.RANDOM.Next(5);
			int elo = GameConstants.RANDOM.Next(500, 2500);
			int eloWin = (GameConstants.RANDOM.Next(2, 10));
			// EloWin is 2 to 9 and EloLoss is -(16 - EloWin); for a win of 6 the loss is -10, so
			// the two always span 16.
			int eloLoss = 0 - ((16) - eloWin);
			LeaguePrototype l = GameManager.DataManager.GetLeagues()[GameConstants.RANDOM.Next(0, GameManager.DataManager.GetLeagues().Count)];
			o = new PVPOpponent(playerId, playerName, playerLevel, l.id, elo, pvpMoney, eloWin, eloLoss, 0, 0);
		}
		
		// A revenge opponent also gets a fake squad, which replaces any squad it already had.
		SquadPrototype s = GenerateFakeSquad(o.PlayerLevel);
		o.SetSquad(s);
		return o;
	}

	/// <summary>
	/// Holds onto a list of dummy player names.
	/// </summary>
	private static List<string> _dummyNames = new List<string>(GameConstants.DUMMY_NAMES);

	/// <summary>
	/// The dummy name after counter holds onto how many times
	/// all the dummy names had been used up.
	/// </summary>
	private static int _nameAfter = 0;

	/// <summary>
	/// Generates a fake name.
	/// </summary>
	/// <returns>The fake name.</returns>
	private static string GenerateFakeName()
	{
		// Names are drawn without repeats; once the list is used up it is refilled and a suffix is
		// added from then on.
		if(_dummyNames.Count == 0)
		{
			GameLog.Log("[PVPOpponent] regenerating names", "DEFAULT");
			_nameAfter++;
			_dummyNames = new List<string>(GameConstants.DUMMY_NAMES);
		}
		
		string playerName = _dummyNames[GameConstants.RANDOM.Next(_dummyNames.Count)];
		_dummyNames.Remove(playerName);
		// Append the after counter and a random number to give extra names some randomness
		if(_nameAfter > 0)
		{
			// The counter is joined as text followed by a random 0 to 199; for example, on round 1
			// with a roll of 57 the suffix is "157".
			playerName += _nameAfter.ToString() + GameConstants.RANDOM.Next(200);
		}
		
		return playerName;
	}

	/// <summary>
	/// Calculates an estimated combat rating depending on this player's character level.
	/// DO NOT USE IN ACTUAL COMBAT ONLY USED FOR UI PURPOSES, DOES A SHITTY JOB
	/// </summary>
	private static int GetTargetEL(int level)
	{
		// At level 10 this gives 5 + 20 = 25, and floor(25 * 0.8) = 20.
		int el = 5 + 2 * level;
		el = UnityEngine.Mathf.FloorToInt(el * 0.8f);
		return el;
	}

	/// <summary>
	/// Generates a fake squad for this fake player.
	/// DO NOT USE IN ACTUAL COMBAT ONLY USED FOR UI PURPOSES, DOES A SHITTY JOB
	/// </summary>
	/// <param name="level">The level of the fake opponent.</param>
	public static SquadPrototype GenerateFakeSquad(int level)
	{
		int targetEl = GetTargetEL(level);
		int squadSize = GetSquadSize(level);
		SquadPrototype squad = new SquadPrototype();
		List<string> excludedCardBases = new List<string>();
		for(int i = 0; i < squadSize; i++)
		{
			// +-20% target EL
			int cardEl = targetEl + UnityEngine.Mathf.FloorToInt(targetEl * (GameConstants.RANDOM.Next(40) - 20) / 100);
			CardPrototype cardProto = GetRandomCard(cardEl, excludedCardBases);
			// When no card matches, the slot stays empty, so the squad can have fewer cards than
			// squadSize.
			if(cardProto != null)
			{
				NPCCardInstance cardInstance = GetCardInstance(cardProto, cardEl);
				// The card base is excluded so a squad does not hold two cards of the same base.
				excludedCardBases.Add(cardProto.cardBase);
				SquadCardPrototype squadCard = new SquadCardPrototype();
				squadCard.id = cardInstance.GetPrototypeId();
				squadCard.level = cardInstance.Level;
				squadCard.startEL = 1;
				squad.slots[i] = squadCard;
			}
		}
		
		return squad;
	}

	/// <summary>
	/// Gets the size of the squad based on a specific level.
	/// DO NOT USE IN ACTUAL COMBAT ONLY USED FOR UI PURPOSES, DOES A SHITTY JOB
	/// </summary>
	/// <returns>The size of the players squad.</returns>
	/// <param name="level">The players level.</param>
	private static int GetSquadSize(int level)
	{
		if(level == 1)
			return 2;
		return 4;
	}
	
	/// <summary>
	/// Gets a random card depending on the EL and the excluded bases.
	/// DO NOT USE IN ACTUAL COMBAT ONLY USED FOR UI PURPOSES, DOES A SHITTY JOB
	/// </summary>
	/// <param name="cardEL">The target EL excluding the level of the card.</param>
	/// <param name="excludedBases">A set of naughty cards to exclude.</param>
	private static CardPrototype GetRandomCard(int cardEL, List<string> excludedBases)
	{
		List<CardPrototype> cards = GameManager.DataManager.GetCards().Values.ToList().FindAll(
			obj => obj.startEL < cardEL 
			&& AllowedFactions.Contains(obj.faction.ToString())
			&& !excludedBases.Contains(obj.cardBase)
		);
		if (cards.Count > 0)
		{
			CardPrototype randomCard = cards[GameConstants.RANDOM.Next(cards.Count)];
			return randomCard;
		}
		return null;
	}

	/// <summary>
	/// Gets the card instance from a card that is natural data.
	/// DO NOT USE IN ACTUAL COMBAT ONLY USED FOR UI PURPOSES, DOES A SHITTY JOB
	/// </summary>
	/// <param name="cardProto">Card proto.</param>
	/// <param name="maxEL">Max el.</param>
	private static NPCCardInstance GetCardInstance(CardPrototype cardProto, int maxEL)
	{
		bool evolved = false;
		NPCCardInstance cardInstance = new NPCCardInstance(cardProto, 1, -1);
		// Levels go up one at a time until the encounter level reaches maxEL; a card at max level
		// leaves the loop to try evolving.
		while(cardInstance.EncounterLevel < maxEL)
		{
			if(cardInstance.Level < cardInstance.MaxLevel)
			{
				cardInstance.SetLevel(cardInstance.Level + 1);
			}
			else
			{
				GameLog.Log("[PVPOpponentGenerator] Card " + cardProto.id + " at maximum. Trying to evolve.", PVPLogTag);
				evolved = true;
				break;
			}
		}
		// The evolved card starts again from level 1 and recurses; with no evolution result, the
		// max-level card is returned even if it is below maxEL.
		if(evolved && cardInstance.EvolutionResult != null)
		{
			CardPrototype nextCardProto = GameManager.DataManager.GetCard(cardInstance.EvolutionResult);
			GameLog.Log("[PVPOpponentGenerator] Found evolution " + nextCardProto.id, PVPLogTag);
			return GetCardInstance(nextCardProto, maxEL);
		}
		return cardInstance;
	}
}
