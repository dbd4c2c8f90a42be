using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BaseLib;
using Cytera.Core;
using SimpleJSON;
using System.Text;


/// The Player class is the data wrapper for all things player related (currency, squads, etc.) on the user's client.
/// It provides access to these game mechanics and performs synchronizations with the server, where needed using our
/// game transaction system.  It also contains a large amount of helper methods to assist the player along the way.
/// Most of the returns from within the player are simply exposing the 'data' portion from various queries on the server,
/// so once the server is updated the client side won't need updating and only one place needs editing in the server.
/// Base Value: Full Unaltered
/// Limit Value: Maximum Value Allowed (with any added items on it)
/// TempLimit Value: Temporary Maximum Value Allowed (with any added items on it; for example Planetary Boost)
public class Player : MonoBehaviour, IPlayerData 
{
	/// <summary>
	/// Listeners run when the elapsed time goes past 0.5 seconds, not once per frame.
	/// </summary>
	private const float UPDATE_CHECK_INTERVAL = 0.5f; // Trigger a OnUpdate() check every 1/2 sec
	private float _updateTime;

	readonly LevelManager _levelManager = new LevelManager();
	readonly MissionManager _missionManager = new MissionManager();
	readonly SquadManager _squadManager = new SquadManager();
	readonly FriendManager _friendManager = new FriendManager();
	readonly CurrencyManager _currencyManager = new CurrencyManager();	
	readonly NotifManager _notifManager = new NotifManager();
	readonly QuestManager _questManager = new QuestManager();
	readonly MOTDManager _motdManager = new MOTDManager();
	readonly HudMessageManager _hudMessageManager = new HudMessageManager();
	readonly ServerMessageManager _messageManager = new ServerMessageManager();
	readonly EnergyManager _energyManager = new EnergyManager();
	readonly InventoryManager _inventoryManager = new InventoryManager();
	readonly IAPManager _iapManager = new IAPManager();
	readonly StoreManager _storeManager = new StoreManager();
	readonly PVPManager _PVPManager = new PVPManager();
	readonly LeaderboardManager _leaderboardManager = new LeaderboardManager();
	readonly List<IUpdateListener> _updateListeners = new List<IUpdateListener>();
	
	private int EL_PER_LEVEL;
	/// <summary>
	/// This stays at 1 until ProcessData loads the configured value.
	/// </summary>
	private float EL_RATIO = 1;
	
	// Keep the running Player object alive across scene loads
	void Awake()
	{
		DontDestroyOnLoad( this );
	}
	
	void OnDestroy() 
	{		
		_iapManager.Cleanup();
		_messageManager.Cleanup();
	}
	
	public LevelManager LevelManager()
	{
		return _levelManager;
	}
	
	public MissionManager MissionManager()
	{
		return _missionManager;
	}
	
	public SquadManager SquadManager()
	{
		return _squadManager;
	}
	public EnergyManager EnergyManager()
	{
		return _energyManager;
	}

	public FriendManager FriendManager()
	{
		return _friendManager;
	}
	
	public CurrencyManager CurrencyManager()
	{
		return _currencyManager;
	}
	
	public InventoryManager InventoryManager()
	{
		return _inventoryManager;
	}
	
	public IAPManager IAPManager()
	{
		return _iapManager;
	}
	
	public StoreManager StoreManager()
	{
		return _storeManager;
	}
	
	public NotifManager NotifManager()
	{
		return _notifManager;
	}
	
	public QuestManager QuestManager()
	{
		return _questManager;
	}

	public MOTDManager MOTDManager()
	{
		return _motdManager;
	}
	
	public HudMessageManager HudMessageManager()
	{
        return _hudMessageManager;
    }
	
	public ServerMessageManager ServerMessageManager()
	{
		return _messageManager;
	}

	/// <summary>
	/// PVP Manager
	/// </summary>
	/// <returns>The PVP Manager.</returns>
	public PVPManager PVPManager()
	{
		return _PVPManager;
	}
	
	public LeaderboardManager LeaderboardManager()
	{
		return _leaderboardManager;
	}

	// Props as methods
	public int Level
	{
		get { return _levelManager.Level; }
	}
	
	public int XP
	{
		get { return _levelManager.XP; }
	}
	
	public int MaxXP
	{
		get{ return _levelManager.MaxXP; }
	}
	
	public int StartXP
	{
		get{ return _levelManager.StartXP; }
	}

	public int MaxSquadSlots
	{
		get{ return _levelManager.MaxSlots; }
	}

	public int GetEncounterLevel()
	{
		// The encounter level is the larger of level times EL per level and the scaled squad
		// level; for example, level 5 at 4 per level with a squad of 30 at ratio 0.8 gives max(20,
		// 24) = 24.
		return Mathf.Max(Level * EL_PER_LEVEL, Mathf.FloorToInt(SquadManager().GetMainSquad().GetEncounterLevel() * EL_RATIO));
	}

	public BaseCardInstance[] GetReserves()
	{
		SquadInstance squad = SquadManager().GetMainSquad();
		List<PlayerCardInstance> cards = InventoryManager().GetCards();
		BaseCardInstance[] reserves = cards.ConvertAll(x => (BaseCardInstance)x).Where(x => !squad.ContainsCard(x)).ToArray();
		return reserves;
	}
	
	public List<PlayerCardInstance> GetPlayerCards()
	{
		return InventoryManager().GetCards().ToList();
	}
	
	public List<IInventoryItem> GetPlayerInventory()
	{
		List<IInventoryItem> items = new List<IInventoryItem>();
		
		// Add all the parts
		List<PartsSet> parts = InventoryManager().Parts().GetAllAsSingles();
		int partsCount = parts.Count;
		for (int i = 0; i < partsCount; i++)
		{
			items.Add( parts[i] );
		}
		
		// Add all the cards
		SquadInstance squad = SquadManager().GetMainSquad();
		List<PlayerCardInstance> cards = InventoryManager().GetCards();
		int cardCount = cards.Count;
		for (int i = 0; i < cardCount; i++)
		{
			PlayerCardInstance card = cards[i];
			if ( !squad.ContainsCard( card ) )
			{
				items.Add( card );
			}
		}
		
		return items;
	}

	/// <summary>
	/// Acquires the data.
	/// </summary>
	public bool AcquireData()
	{
		// Check for in-memory data
		if(NetworkUtils.Instance.GetPlayerData() == null)
		{
			// Only allow local JSON as backup when enabled in the configuration
			if(Configure.GetBool("ALLOW_LOCAL_PLAYER_JSON", false))
			{
				GameLog.LogAlways("[Player] No player data found. Loading data from local text file.");
				string path = "GameData/" + Configure.GetString("PLAYER_JSON_FILE");
				TextAsset initialPlayerJson = (TextAsset) Resources.Load(path, typeof(TextAsset));
				if(initialPlayerJson == null)
				{
					throw new System.ApplicationException("[Player] Cannot load player file: " + path);
				}
				NetworkUtils.Instance.SetPlayerData(JSON.Parse(initialPlayerJson.text), true);
			}
			else
			{
				GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("No player data", "Missing player data in Player.AcquireData()"));
				
				return false;
			}
		}
		return true;
	}
	
	private bool _initialized = false;
	public bool Initialized
	{
		get { return _initialized; }
	}
	/// <summary>
	/// Processes the data.
	/// </summary>
	public void ProcessData()
	{
		// This runs only once, even if it is called again.
		if (!_initialized) 
		{
			_initialized = true;
			EL_PER_LEVEL = GameManager.DataManager.GetPropAsInt("PlayerLevelEL");
			EL_RATIO = GameManager.DataManager.GetPropAsFloat("PlayerELRatio");
			
			JSONNode json = NetworkUtils.Instance.GetPlayerData();
			try 
			{	
				// LEVELS
				_levelManager.LoadData( json["player"]["level"] );
				_currencyManager.LoadData( json["player"]["currency"] );
				_PVPManager.LoadData( json["player"]["pvp"] );
				_PVPManager.LoadHistory(json["battlesHistory"], PVPHistoryType.BattleHistory);
				_PVPManager.LoadHistory(json["revengeHistory"], PVPHistoryType.RevengeHistory);
				
				// INVENTORY
				_inventoryManager.LoadData( json["inventory"] );
				// Squads refer to inventory cards, so the inventory must be loaded first.
				_squadManager.LoadData( json["squads"] ); // needs to be loaded after the inventory
				
				// MISSIONS
				_missionManager.LoadData( json["missions"] );
				
				// ENERGY
				_energyManager.LoadData( json["player"]["energy"] );
				
				// QUESTS
				_questManager.LoadData( json["quests"] );
				
				// STORE 
				_storeManager.LoadData( json["store"] );
				
				// IAP
				_iapManager.LoadData( json["iap"] );
				
				// FRIENDS
				_friendManager.Initialize();
				
				// LEADERBOARDS
				_leaderboardManager.Initialize();

          		_hudMessageManager.Initialize();

				// clear memory, done with the json data
				NetworkUtils.Instance.ClearPlayerData();

				// Renaming is allowed only when the user has never changed their name.
				NetworkUtils.Instance.CanRenameUser = (json["usernameChangeCount"].AsInt == 0);

				_messageManager.Activate();
				_updateListeners.Add( _energyManager );
				_updateListeners.Add( _messageManager );
				_updateListeners.Add( _inventoryManager );
				// The update loop starts only after every manager has loaded.
				_updateListeners.Add( _squadManager );
				
				_updateEnabled = true;
			} 
			catch( Exception e )
			{
				// Rethrowing with "throw e" replaces the exception's original stack trace.
				throw e;
			}
		}
	}
	
	// -------------------------------------------
	// S.T.A.T.S.
	// -------------------------------------------
	public string GetCardStatusText( PlayerCardInstance card )
	{
		return ( SquadManager().GetMainSquad().ContainsCard( card ) ) 
			? GameManager.TextManager.GetText("SQ_CARD_IN_CREW") 
			: string.Empty;
	}
	
	public CardData GetCardData( PlayerCardInstance card )
	{
		CardData data = new CardData();
		data.id = card.Id;
		data.cardName = card.GetName();
		data.level = card.Level;
		data.attack = card.Attack;
		data.health = card.HP;
		data.seen = InventoryManager().CheckSeen(card);
		
		PowerPrototype power = card.GetSpecialPower();
		if ( power != null )
		{
			data.powerName = power.powerName.ToUpper();
		}
		else
		{
			data.powerName = string.Empty;
		}
		data.status = GetCardStatusText(card);
		data.description = card.Description();
		return data;
	}
	
	public object AsData()
	{
		// new player data object
		Dictionary<string, object> data = new Dictionary<string, object>(); // new player data object
		
		// level
		data[ "level" ] = LevelManager().AsData();
		data[ "currency" ] = CurrencyManager().AsData();
		data[ "energy" ] = EnergyManager().AsData();
		
		data[ "pvp" ] = PVPManager().AsData();
		
		Dictionary< string, object > dict = new Dictionary<string, object>();
		// History is written under battlesHistory only; no revengeHistory key is written here.
		dict[ "version" ] = Configure.GetString("PLAYER_DATA_VERSION");
		dict[ "player" ] = data;
		
		// missions
		dict[ "missions" ] = MissionManager().AsData();
		
		// store
		dict[ "store" ] = StoreManager().AsData();
		
		// iap
		dict[ "iap" ] = IAPManager().AsData();

		// inventory
		dict[ "inventory" ] = InventoryManager().AsData();
				
		// squads
		dict[ "squads" ] = SquadManager().AsData();
		
		// quests
		dict[ "quests" ] = QuestManager().AsData();
		
		// revenge/battle history
		dict[ "battlesHistory" ] = PVPManager().HistoryAsData();
		
		return dict;
	}
	
	private bool _updateEnabled;
	
	private void Update()
	{
		if (_updateEnabled)
		{
			_updateTime += Time.deltaTime;
			
			if (_updateTime > UPDATE_CHECK_INTERVAL)
			{
				// The timer resets to 0 rather than carrying over the extra time, so the spacing
				// between updates can drift.
				_updateTime = 0;
				
				int listenerCount = _updateListeners.Count;
				// The count is read before the loop, so listeners added during a pass are not
				// called until the next pass.
				for ( int i = 0; i < listenerCount; i++ )
				{
					_updateListeners[i].OnUpdate();
				}
			}
		}
	}
}
