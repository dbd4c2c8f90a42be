using System;

using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;

/// <summary>
/// Owns the player's squads. Slot 0 is the main squad and slot 1 is the PVP squad when it exists.
/// </summary>
public class SquadManager : IPlayerData, IUpdateListener
{
	public const int ACTIVE_SLOT = 0;
	public const int PVP_SLOT = 1;
	
	private List<SquadInstance> _squadList = new List<SquadInstance>();
	
	private BaseCardInstance _queuedHelperCard = null;
	private BattleSquadInstance _currentBattleSquadInstance = null;
	
	public SquadManager()
	{
	}

	public void QueueHelperCard( BaseCardInstance card )
	{
		_queuedHelperCard = card;
	}

	public List<SquadInstance> GetSquads()
	{
		return _squadList;
	}

	/// <summary>
	/// Returns the Main Squad
	/// </summary>
	/// <returns>The <see cref="SquadInstance"/>.</returns>
	public SquadInstance GetMainSquad()
	{
		// Throws if there are no squads. LoadData guarantees at least one.
		return _squadList[ACTIVE_SLOT];
	}

	/// <summary>
	/// Returns the current PVP squad (slot 1)
	/// </summary>
	/// <returns>The <see cref="SquadInstance"/>.</returns>
	public SquadInstance GetPVPSquad()
	{
		if (_squadList.Count >= 2)
			return _squadList[PVP_SLOT];

		// Default to the main squad
		return _squadList[ACTIVE_SLOT];
	}

	public SquadInstance GetBattleSquad()
	{
		if (_currentBattleSquadInstance == null)
		{
			// The battle squad is built once from the main squad and the queued helper. The helper
			// is used up here, and later calls return the cached squad until ClearBattleSquad.
			_currentBattleSquadInstance = new BattleSquadInstance(GetMainSquad(), _queuedHelperCard);
			_queuedHelperCard = null;
		}
		
		return _currentBattleSquadInstance;
	}
	
	public void ClearBattleSquad()
	{
		_currentBattleSquadInstance = null;
		_queuedHelperCard = null;
	}

	public void EvaluateAllSquads()
	{
		foreach (SquadInstance squad in _squadList)
		{
			squad.EvaluateSquadContent();
		}
	}

	public void LoadData(JSONNode data)
	{
		// Squad loading
		foreach ( JSONNode squadAt in data["squads"].Childs )
		{
			string squadName = (string)squadAt["name"];
			JSONArray squadContents = squadAt["slots"].AsArray;
			SquadInstance squadInstance = new SquadInstance(squadName);
			
			// A squad looks like this...
			/*
				"squads":{
					"0":{
						"name":"mySquad",
						"slots":["-1","219","194","215","214"]
					}
				},
			 
			 */
			for ( int slot=0; slot<squadContents.Count && slot <BattleConstants.MAX_SQUAD_SIZE; slot++ )
			{
				// This will end up being an int, but come in as a string....
				string cardIdString = (string)squadContents[slot];
				// Card ids arrive as strings, and "-1" or "null" mark an empty slot. Only the
				// first 5 slots are read. A non-numeric id makes Convert.ToInt32 throw.
				if (cardIdString != null && cardIdString != "-1" && cardIdString != "null")
				{
					int cardId = Convert.ToInt32(cardIdString);
					
					// The inventory must be loaded before squads, otherwise every card lookup logs
					// an error and the slot stays empty.
					PlayerCardInstance playerCardAt = GameManager.Player.InventoryManager().GetCardById(cardId);
					if (playerCardAt != null)
					{
						squadInstance.AddCardToSlot(playerCardAt, slot);
					}
					else
					{
						GameLog.LogError("[SquadManager] Could not find card with ID: " + cardId );
					}
				}
			}

			// Activate the squad once its slots are filled
			squadInstance.Activate();

			// Squads are listed in the order the JSON children come, and that order decides which
			// squad is main and which is PVP.
			_squadList.Add(squadInstance);
		}

		if (_squadList.Count == 0)
		{
			// Must be at least one squad at this point
			throw new ApplicationException( "No squads on init" );
		}
	}

	public object AsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();

		dictionary["squads"] = SquadsAsData();

		return dictionary;
	}

	public object SquadsAsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		int count = 0;
		
		foreach (SquadInstance squadAt in _squadList)
		{
			// keys are numbered from 0 in list order
			dictionary.Add( count.ToString(), squadAt.AsData() );
			count++;
		}
		return dictionary;
	}

	public void OnUpdate() 
	{
		for (int i = 0; i < _squadList.Count; ++i)
		{
			_squadList[i].SaveIfDirty();	//Save only if we are in a dirty state			
		}
	}
}
