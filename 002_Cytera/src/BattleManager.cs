/*
 * Runs one battle scene as a singleton and decides which card acts next. Start registers battle
 * event handlers and picks a turn manager from the battle context. A coroutine then preloads power
 * prefabs and the blueprint, fills the player and NPC army map and caches player powers before the
 * script becomes in progress. State changes are queued as events and applied by one handler, which
 * leaves the old state before entering the new one. ITurnManager serves queued preemptive cards
 * first, then defers to an alternating slot rotation or to a round list that interleaves both
 * armies' attacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using Cytera.MobileNetwork;
using Cytera.Networking;

/// script for ongoing battle data
public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Keeps the enum's default value until ProcessResources sets IN_PROGRESS; IsScriptActive,
    /// DidPlayerWin and IsCardInPlay all read it.
    /// </summary>
    private ScriptCondition _scriptCondition;

    /// <summary>
    /// Gets its PLAYER and NPC entries only in ProcessResources, and Cleanup empties it; the
    /// getters below index it directly, so a lookup outside that window throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<ArmyType, GameObject> _armyList = new Dictionary<ArmyType, GameObject>();

    public ActivityScriptSequencer ActivitySequencer;
    public BattleLootManager LootManager;
    public BattleOrderEffect BattleOrderEffect;
    public GameObject DialogContainer;
    public PaperDollManager PaperDollManager;
    public PortraitManager PortraitManager;

    // For preloading cards, when switching from Demo to battle
    public GameObject LoadingScreenNode;
    public UILabel LoadingProgressLabel;

    /// <summary>
    /// Both are replaced only in HandleBattleStateChanged, where the outgoing current state becomes
    /// the last state.
    /// </summary>
    AbstractBattleState _currentState;
    AbstractBattleState _lastState;
    BaseBattleContext _battleContext;
    /// <summary>
    /// Chosen in Start by SetTurnManager and set to null by Cleanup.
    /// </summary>
    ITurnManager _turnManager;
    BattleReactionCache _battleReactionCache;

    [HideInInspector]
    public string questFlag;

    /// <summary>Reference to the instance of the battle manager</summary>
    static BattleManager s_Instance;
    protected WWWRequestPool _poolRef;
    protected IFrameSamplerService frameSampler;

    private GameObject _actingCard;
    public GameObject ActingCard
    {
        get { return _actingCard; }
        set { _actingCard = value; }
    }

    /// <summary> Awake is called when the script instance is being loaded.</summary>
    void Awake()
    {
        // Any earlier instance is destroyed immediately and a garbage collection is forced before
        // this component becomes the singleton.
        if (s_Instance != null)
        {
            GameObject.DestroyImmediate(s_Instance);
            System.GC.Collect();
        }
        s_Instance = this;

        // HandleLoadProgress updates the progress label only while this node is active.
        LoadingScreenNode.SetActive(true);

        // Confirm hidePortraits and backgroundCameras are off at the start of the battle
        PortraitManager.cameraNode.SetActive(false);
        PortraitManager.hidePortraitsNode.SetActive(false);

        _poolRef = ServiceLocator.GetService<IResourceService>(true).RequestPool;
    }

    /// <summary>Returns a reference to the current instance of the battle manager.</summary>
    static public BattleManager Instance
    {
        get { return s_Instance; }
    }

    public ArmyType GetCurrentPlayer()
    {
        return _turnManager.GetActingPlayer();
    }

    public GameObject GetActingArmy()
    {
        // The turn manager reports the preempting army while a preemptive card acts, so this can
        // differ from the army whose regular turn it is.
        return _armyList[_turnManager.GetActingPlayer()];
    }

    public GameObject GetDefendingArmy()
    {
        return _armyList[_turnManager.GetDefendingPlayer()];
    }

    public GameObject GetActingSquad()
    {
        return ArmyUtils.CurrentSquad(GetActingArmy());
    }

    public GameObject GetDefendingSquad()
    {
        return ArmyUtils.CurrentSquad(GetDefendingArmy());
    }

    public GameObject GetCurrentSquadFor(ArmyType armyType)
    {
        return ArmyUtils.CurrentSquad(_armyList[armyType]);
    }
    
    public GameObject GetArmyFor(ArmyType armyType)
    {
        return _armyList[armyType];
    }

    public ITurnManager GetTurnManager()
    {
        return _turnManager;
    }

    public int GetReadySlot()
    {
        return _turnManager.GetReadySlot();
    }

    public BaseBattleContext BattleContext()
    {
        return _battleContext;
    }

    public AbstractActivityScript ActivityScript()
    {
        return _battleContext.ActivityScript();
    }

    /// <summary> Start is used to make references of components or gameobjects.</summary>
    void Start()
    {
        // Background preloading stays paused until ProcessResources finishes setup and calls
        // Resume.
        GameManager.PreloadManager.Pause();
        if( GameManager.ReportingManager.ShouldReport( "LOAD_TIMES_THRESHOLD" ) )
        {
            GameManager.InstrumentationManager.StartTimer( "MISSION_LOAD" );
        }

        GameManager.EventManager.AddListener<SceneChangeEvent>(HandleSceneChange, EventManager.Priority.LAST);
        BattleHelper.BattleEventManager.AddListener<StartBattleWaveEvent>(HandleStartBattleWave, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<ChangeBattleStateEvent>(HandleBattleStateChanged, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<SceneLoadedEvent>(HandleSceneLoaded, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<EndBattleEvent>(HandleEndBattle, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PlayerContinueEvent>(HandlePlayerContinue, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<BattleLoadProgressEvent>(HandleLoadProgress, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<PlayerSquadDeadEvent>(HandlePlayerSquadDead, EventManager.Priority.LAST);

        // The context must be in place before SetTurnManager reads its turn type and first player.
        _battleContext = GameManager.Instance.GetContext("BattleScene") as BaseBattleContext;

        SetTurnManager();

        _battleReactionCache = new BattleReactionCache();
        // The battle counts as inactive until this coroutine reaches its end, so wave starts are
        // rejected before then.
        StartCoroutine(ProcessResources());

        if (GameManager.ReportingManager.ShouldReport("FPS_THRESHOLD"))
        {
            // Log frame times for this battle
            frameSampler = ServiceLocator.GetService<IFrameSamplerService>(true);
            // Sampling is stopped and reset here and only starts again through
            // RestartFrameSampling. Each EndBattleWaveEvent then logs under "end" plus battleIndex
            // and increments it, so the first wave end logs "end0" and the next "end1".
            frameSampler.StopSampling();
            frameSampler.Reset();

            // Log frame times at the end of battle waves
            BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(
                delegate (EndBattleWaveEvent evt) { LogFrameTimes("end" + battleIndex++); return false; }, 
                EventManager.Priority.DEFAULT
            );
        }
    }

    IEnumerator ProcessResources()
    {
        IResourceService rsrcService = ServiceLocator.GetService<IResourceService>(true);
        rsrcService.GetResourceRoot().Cleanup(false, true);

        //make sure the power prefab is preloaded before we instantiate our cards to avoid problems
        if (GameManager.PowerPrefabCache.IsPreloaded() == false)
        {
            GameManager.PowerPrefabCache.StartPreloadIfNeeded();
            CountDownLatch latch = GameManager.PowerPrefabCache.GetLatch();
            var ie = latch.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);
            while (ie.MoveNext())
            {
                yield return null;
            }
        }

        var blueprintName = _battleContext.GetCurrentBlueprintName();
        if (!string.IsNullOrEmpty(blueprintName))
        {
            // The blueprint setup enumerator is driven frame by frame in the same way; it is
            // skipped when the context names no blueprint.
            var ie = PreloadManager.SetCurrentBlueprint(rsrcService, blueprintName);
            while (ie.MoveNext())
            {
                yield return null;
            }
        }
        //continue as usual
        _battleContext.Init(ActivitySequencer);
        _armyList[ArmyType.PLAYER] = _battleContext.PlayerArmy();
        _armyList[ArmyType.NPC] = _battleContext.ComputerArmy();
        // Only the player army's powers go into the reaction cache; the nested routine's yielded
        // values are passed through so Unity acts on them as it would in the routine itself.
        var routine = Instance.BattleReactionCache.AddArmyPowersToCache(_armyList[ArmyType.PLAYER]);
        while (routine.MoveNext())
        {
            yield return routine.Current;
        }
        // This is the only place the condition becomes IN_PROGRESS, which enables IsScriptActive,
        // IsCardInPlay and wave starts.
        _scriptCondition = ScriptCondition.IN_PROGRESS;
        GameManager.PreloadManager.Resume();
        yield break;
    }

    /// <summary> Setup an appropriate turn manager for the current battle</summary>
    private void SetTurnManager()
    {
        if (_battleContext.TurnType() == TurnType.Alternating)
        {
            _turnManager = new TurnManagerAlternating(_battleContext.FirstPlayer());
        }
        else
        {
            _turnManager = new TurnManagerRounds(_battleContext.FirstPlayer());
        }
    }

    /// <summary> Called when this component is destroyed.</summary>
    void OnDestroy()
    {
    }

    public void Cleanup()
    {
        // frameSampler is only set when FPS reporting was on in Start.
        if (frameSampler != null)
        {
            frameSampler.StopSampling();
        }

        GameManager.DetachListener<SceneChangeEvent>(HandleSceneChange);
        // ClearAll drops every battle event listener, including the frame-time delegate added in
        // Start.
        BattleHelper.BattleEventManager.ClearAll();

        _turnManager = null;
        _armyList.Clear();
        // After this, Instance returns null and every army lookup throws until a new BattleManager
        // wakes.
        s_Instance = null;
    }

    public bool IsCardInPlay(GameObject card)
    {
        // A card counts as in play only while the battle is active, it sits in the current squad
        // of its own army and it is alive.
        if (IsScriptActive() == false)
        {
            return false;
        }
        SquadMember squadMember = card.GetComponent<SquadMember>();
        // A card from an earlier squad of the same army fails this comparison even if it is alive.
        if (squadMember == null || squadMember.squad != ArmyUtils.CurrentSquad(_armyList[CardUtils.GetArmyType(card)]))
        {
            return false;
        }
        return CardUtils.IsAlive(card);
    }

    public bool CurrentStateActive()
    {
        return _currentState != null && _currentState.ActivateState;
    }

    public bool IsScriptActive()
    {
        return _scriptCondition == ScriptCondition.IN_PROGRESS;
    }

    public bool DidPlayerWin()
    {
        return _scriptCondition == ScriptCondition.PLAYER_WINS;
    }

    public AbstractBattleState CurrentBattleState
    {
        get { return _currentState; }
    }

    public AbstractBattleState LastBattleState
    {
        get { return _lastState; }
    }

    public BattleReactionCache BattleReactionCache
    {
        get { return _battleReactionCache; }
    }

    public ScriptCondition ScriptCondition
    {
        get { return _scriptCondition; }
        set
        {
            // Only the first assignment after the battle becomes active takes effect; later ones,
            // and any made before ProcessResources finishes, are ignored. HandleEndBattle writes
            // the field directly and is not limited by this check.
            if (_scriptCondition == ScriptCondition.IN_PROGRESS)
            {
                _scriptCondition = value;
            }
        }
    }

    public void ChangeState(AbstractBattleState state)
    {
        // The change is queued, so it takes effect only when the event manager dispatches it to
        // HandleBattleStateChanged.
        BattleHelper.BattleEventManager.QueueEvent(new ChangeBattleStateEvent(state));
    }

    private bool HandleBattleStateChanged(ChangeBattleStateEvent evt)
    {
        GameLog.Log("Received ChangeBattleStateEvent event with state " + evt.BattleState.GetType(), "BATTLE");
        // An invalid state is logged and ignored, leaving both current and last state unchanged.
        if (evt.BattleState.ValidState())
        {
            if (_currentState != null)
            {
                // The outgoing state is left before the incoming one is entered, so its exit work
                // finishes first.
                _currentState.LeaveState();
            }
            _lastState = _currentState;
            _currentState = evt.BattleState;
            _currentState.EnterState();
        }
        else
        {
            var message = "[BattleManager] Attempted to move to invalid state " + evt.BattleState.GetType();
            if (_currentState != null)
            {
                message += " from state " + _currentState.GetType();
            }
            GameManager.ReportingManager.LogError(message);
        }
        return false;
    }

    private bool HandleSceneLoaded(SceneLoadedEvent evt)
    {
        ActivitySequencer.StartScript();
        return false;
    }

    private void LogFrameTimes(string logTag)
    {
        // Frame times are multiplied by 1000 and floored to whole milliseconds, so 0.0167 is
        // logged as 16.
        GameManager.ReportingManager.LogToServer(ServerLogLevel.INFO, new string[]
        {
            "Mission", _battleContext.GetMissionName(),
            "BattleTag", logTag,
            "AvgFrameMS", Mathf.FloorToInt(frameSampler.GetAverageFrameTime() * 1000).ToString(),
            "MinFrameMS", Mathf.FloorToInt(frameSampler.GetMinFrameTime() * 1000).ToString(),
            "MaxFrameMS", Mathf.FloorToInt(frameSampler.GetMaxFrameTime() * 1000).ToString()
        });

        // Resetting here makes each log cover only the frames since the previous log.
        frameSampler.Reset();
    }
    
    public void RestartFrameSampling()
    {
        if (frameSampler != null)
        {
            frameSampler.Reset();
            frameSampler.StartSampling();
        }
    }

    private bool HandleStartBattleWave(StartBattleWaveEvent evt)
    {
        if (!IsScriptActive())
        {
            // When the battle is not active, the request is logged as an error and no state change
            // is queued.
            GameManager.ReportingManager.LogError("[StartBattle] Attemping to start battle that isn't active.");
        }
        else
        {
            ChangeState(new StartBattleState());

            // Log frame times for previous battle wave
            if (frameSampler != null)
            {
                // Logs the frames since the last reset under "start" and the current index,
                // without incrementing it.
                LogFrameTimes("start" + battleIndex);
            }
        }
        return false;
    }

    private bool HandlePlayerSquadDead(PlayerSquadDeadEvent evt)
    {
        // The 0.75 delay is passed by HandleEndBattle to Invoke, so ProcessEndBattle runs 0.75
        // seconds after the end event is handled.
        BattleHelper.BattleEventManager.QueueEvent(new EndBattleEvent(0.75f));
        return false;
    }

    private bool HandlePlayerContinue(PlayerContinueEvent evt)
    {
        ChangeState(new StartTurnState());
        return false;
    }

    private bool HandleSceneChange(SceneChangeEvent evt)
    {
        GameManager.SoundManager.ClearMusicBackQueue();
        IResourceService resourceManager = ServiceLocator.GetService<IResourceService>(true);
        // Resources are released before Cleanup clears the battle listeners, and unused assets are
        // unloaded last.
        resourceManager.GetResourceRoot().Cleanup(false, false);
        
        Cleanup();
        Resources.UnloadUnusedAssets();

        return false;
    }

    private bool HandleEndBattle(EndBattleEvent evt)
    {
        // The outcome comes only from whether the player's current squad is alive and overwrites
        // any earlier condition.
        _scriptCondition = SquadUtils.IsAlive(GetCurrentSquadFor(ArmyType.PLAYER)) ? ScriptCondition.PLAYER_WINS : ScriptCondition.PLAYER_LOSES;
        GameLog.Log("[BattleManager] ** BATTLE OVER!! **", "BATTLE");
        // Invoke finds the method by its string name, so the string must match ProcessEndBattle
        // exactly.
        Invoke("ProcessEndBattle", evt.Delay);
        return false;
    }

    private bool HandleLoadProgress(BattleLoadProgressEvent evt)
    {
        // for now we're only showing loading progress at the start of the battle
        if (LoadingScreenNode.activeSelf)
        {
            // The localized text is used as a format string with Current as {0} and Max as {1}.
            LoadingProgressLabel.text = string.Format(GameManager.TextManager.GetText(evt.LocKey), evt.Current, evt.Max );
        }
        return false;
    }

    private void ProcessEndBattle()
    {
        var winning = _scriptCondition == ScriptCondition.PLAYER_WINS;
        var stinger = winning ? "Stingers/WinningStinger1" : "Stingers/LosingStinger1";
        GameManager.SoundManager.PlayStinger( stinger );

        // After the stinger starts, the player's battle squad is cleared and the context is told
        // the battle is complete.
        GameManager.Player.SquadManager().ClearBattleSquad();
        _battleContext.DoBattleComplete();
    }

    /// <summary>
    /// Counts wave ends for the frame-time tags; only the delegate registered in Start increments
    /// it.
    /// </summary>
    private int battleIndex;
}
/// <summary>
/// Shared turn logic: a preemptive card takes the next action ahead of the regular order, and while
/// it does, its army is reported as acting. Subclasses supply the regular ready card and turn
/// advance.
/// </summary>
public abstract class ITurnManager
{
    /// <summary>
    /// Served in list order by GetReadyCard, each card once.
    /// </summary>
    protected List<GameObject> preemptCards = new List<GameObject>();
    protected ArmyType currentPlayer;
    protected ReadyCard _readyCard;
    protected ArmyType preemptPlayer;
    protected bool turnPreempted;

    public ArmyType GetActingPlayer()
    {
        // GetDefendingPlayer is derived from this, so during a preemptive action the defending
        // side flips as well.
        return turnPreempted ? preemptPlayer : currentPlayer;
    }

    public ArmyType GetDefendingPlayer()
    {
        return GetActingPlayer() == ArmyType.NPC ? ArmyType.PLAYER : ArmyType.NPC;
    }

    public void AddPreemptiveCard(GameObject card)
    {
        GameLog.Log("[TurnManager] Adding preemptive card", "BATTLE");
        preemptCards.Add(card);
    }

    public void AdvanceTurn()
    {
        // Clearing the cache makes the next GetReadyCard recompute. The regular order moves only
        // when the finished action was not preemptive, so a preemptive action leaves the rotation
        // where it was.
        _readyCard = null;
        if (!turnPreempted)
        {
            DoAdvanceTurn();

        }
    }

    public ReadyCard GetReadyCard()
    {
        if (_readyCard != null)
        {
            // The same card is returned on repeated calls until AdvanceTurn clears it.
            return _readyCard;
        }

        if (preemptCards.Count > 0)
        {
            for (int i = 0; i < preemptCards.Count; i++)
            {
                var card = preemptCards[i];
                if (card == null)
                {
                    // A destroyed entry is removed and the search restarts from the start of the
                    // list through recursion.
                    preemptCards.RemoveAt(i);
                    return GetReadyCard();
                }
                var armyType = CardUtils.GetArmyType(card);
                var squad = BattleManager.Instance.GetCurrentSquadFor(armyType);
                // A card outside its army's current squad cannot preempt, but it stays in the list
                // and is checked again on later calls.
                if (CardUtils.InSquad(card, squad))
                {
                    // The card's army becomes the acting player and the card is removed, so it
                    // acts just once.
                    preemptPlayer = CardUtils.GetArmyType(card);
                    turnPreempted = true;
                    preemptCards.RemoveAt(i);
                    GameLog.Log("[ITurnManager] Preempting action", "BATTLE");
                    _readyCard = new ReadyCard(card, true);
                    return _readyCard;
                }
            }
        }
        // With no preemptive card found, the acting player falls back to currentPlayer.
        turnPreempted = false;
        return DoGetReadyCard();
    }

    public bool IsPlayerTurn()
    {
        // This calls GetReadyCard, which can consume a queued preemptive card and set the
        // preempted flag.
        return CardUtils.GetArmyType(GetReadyCard().Card) == ArmyType.PLAYER;
    }

    public abstract List<GameObject> OrderEstimation(int depth = 5);
    public abstract int GetReadySlot();


    protected abstract ReadyCard DoGetReadyCard();

    protected abstract void DoAdvanceTurn();
}
/// <summary>
/// Runs tasks from the front of a list; AddFront puts a task ahead of everything already queued.
/// </summary>
public class TaskManager
{
	private List<IExecutableTask> _tasks = new List<IExecutableTask>();

	public void Add(IExecutableTask task)
	{
		_tasks.Add(task);
	}

    public void AddFront(IExecutableTask task)
    {
        _tasks.Insert(0, task);
    }

	public void ExecuteAll()
	{
		// Only the first queued task runs per call; the rest wait for later ExecuteNext calls.
		ExecuteNext();
	}

    public void ExecuteNext()
    {
        if (_tasks.Count == 0)
        {
            return;
        }

        IExecutableTask tempTask = _tasks[0];
        // The task is removed before it runs, so tasks it adds during Execute are queued without
        // it.
        _tasks.RemoveAt(0);
        tempTask.Execute();
    }
}
/// <summary>
/// Each army keeps its own ready slot, moving through squad positions 0 to 4 and skipping dead
/// cards, while turns alternate between the armies.
/// </summary>
public class TurnManagerAlternating : ITurnManager
{
    private Dictionary<ArmyType, int> readySlots = new Dictionary<ArmyType, int>();
    private int turnCounter;

    public TurnManagerAlternating(ArmyType firstPlayer)
    {
        currentPlayer = firstPlayer;
        // A start value of 5 is past the last slot, so the first UpdateReadySlot wraps: 5 is at
        // least 4, so the search starts at slot 0.
        readySlots[ArmyType.NPC] = 5;
        readySlots[ArmyType.PLAYER] = 5;

        GameManager.EventManager.AddListener<SceneChangeEvent>(HandleSceneChange, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<StartTurnEvent>(HandleStartTurn, EventManager.Priority.LAST);
        BattleHelper.BattleEventManager.AddListener<ActivateWaveEvent>(HandleActivateWave, EventManager.Priority.LAST);
    }

    private bool HandleSceneChange(SceneChangeEvent evt)
    {
        // Detaches every listener this manager registered, so it stops reacting once the scene
        // changes.
        GameManager.DetachListener<SceneChangeEvent>(HandleSceneChange);
        BattleHelper.BattleEventManager.DetachListener<StartTurnEvent>(HandleStartTurn);
        BattleHelper.BattleEventManager.DetachListener<ActivateWaveEvent>(HandleActivateWave);
        
        return false;
    }

    public override int GetReadySlot()
    {
        return readySlots[currentPlayer];
    }

    protected override void DoAdvanceTurn()
    {
        // The first call keeps the first player acting and every later call swaps sides, so with
        // PLAYER first, calls 1, 2 and 3 give PLAYER, NPC, PLAYER.
        if (turnCounter > 0)
        {
            currentPlayer = GetDefendingPlayer();
        }
        turnCounter++;
    }

    public override List<GameObject> OrderEstimation(int depth)
    {
        return null;
    }

    protected override ReadyCard DoGetReadyCard()
    {
        // Uses the stored slot as it is; only HandleStartTurn and HandleActivateWave move it.
        GameObject readyCard = SquadUtils.GetCardAt(BattleManager.Instance.GetCurrentSquadFor(currentPlayer), readySlots[currentPlayer]);
        _readyCard = new ReadyCard(readyCard, false);
        return _readyCard;
    }

    private bool HandleStartTurn(StartTurnEvent evt)
    {
        UpdateReadySlot(currentPlayer);
        return false;
    }

    private bool HandleActivateWave(ActivateWaveEvent evt)
    {
        // After the first turn, a new wave resets that army's slot to 5 so the search starts again
        // at slot 0; before the first turn the slot is left as set.
        if (turnCounter > 0)
        {
            var activeArmyType = SquadUtils.GetArmyType(evt.Squad());
            readySlots[activeArmyType] = 5;
            UpdateReadySlot(activeArmyType);
        }
        return false;
    }

    protected void UpdateReadySlot(ArmyType armyType)
    {
        int i;
        int maxCard = 4;
        GameObject squad = BattleManager.Instance.GetCurrentSquadFor(armyType);
        // The search starts one past the current slot and wraps to 0 from slot 4 or above. From
        // slot 2 with slots 3 and 4 dead, the first loop checks 3 and 4, the second checks 0, 1
        // and 2, and the first live one is chosen.
        int nextIndex = (readySlots[armyType] >= maxCard ? 0 : readySlots[armyType] + 1);

        for (i = nextIndex; i < 5; ++i)
        {
            GameObject nextCard = SquadUtils.GetCardAt(squad, i);
            if (CardUtils.IsAlive(nextCard))
            {
                readySlots[armyType] = i;
                return;
            }
        }

        if (nextIndex > 0)
        {
            for (i = 0; i < nextIndex; ++i)
            {
                GameObject nextCard = SquadUtils.GetCardAt(squad, i);
                if (CardUtils.IsAlive(nextCard))
                {
                    readySlots[armyType] = i;
                    return;
                }
            }
        }
        
        // Reached only when no card in slots 0 to 4 is alive.
        throw new System.ApplicationException("Could not find valid ready slot");
    }
}
/// <summary>
/// Keeps a list of at least 10 entries in which the first player's attacks take even indexes and
/// the other army's odd ones, one entry per attack. Turns walk the list in a circle, skipping null
/// and dead entries.
/// </summary>
public class TurnManagerRounds : ITurnManager
{
    private List<GameObject> _cards = new List<GameObject>();
    private List<GameObject> _orderEstimationList = new List<GameObject>();
    private ArmyType firstPlayer;
    private int currentReadySlot;
    private int _positionIndex = -1;
    /// <summary>
    /// Both start at -1, so the first DoAdvanceTurn lands on index 0.
    /// </summary>
    private int mEstimationPositionIndex = -1;

    public TurnManagerRounds(ArmyType firstPlayer)
    {
        _cards.Clear();
        for (int iSquad = 0; iSquad < 10; iSquad++)
        {
            _cards.Add(null);
        }
        this.firstPlayer = firstPlayer;
        currentPlayer = firstPlayer;

        GameManager.EventManager.AddListener<SceneChangeEvent>(HandleSceneChange, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.AddListener<ActivateWaveEvent>(HandleActivateWave, EventManager.Priority.LAST);
    }

    private bool HandleSceneChange(SceneChangeEvent evt)
    {
        _cards.Clear();
        _orderEstimationList.Clear();

        GameManager.DetachListener<SceneChangeEvent>(HandleSceneChange);
        BattleHelper.BattleEventManager.DetachListener<ActivateWaveEvent>(HandleActivateWave);

        return false;
    }

    public override int GetReadySlot()
    {
        return currentReadySlot;
    }

    protected override ReadyCard DoGetReadyCard()
    {
        GameLog.Log(string.Format("[CardReady] player: {0}, slot: {1}", currentPlayer, currentReadySlot), "BATTLE");
        GameObject readyCard = SquadUtils.GetCardAt(BattleManager.Instance.GetCurrentSquadFor(currentPlayer), currentReadySlot);
        _readyCard = new ReadyCard(readyCard, false);
        return _readyCard;
    }

    private bool HandleActivateWave(ActivateWaveEvent evt)
    {
        var armyType = SquadUtils.GetArmyType(evt.Squad());
        // The first player's entries go on even indexes and the other army's on odd ones.
        var active = armyType == firstPlayer ? 0 : 1;

        // Remove cards from card list
        for (int i = 0; i < _cards.Count; i++)
        {
            // Only this army's indexes are cleared; the other army's entries stay in place.
            if (i % 2 == active)
            {
                _cards[i] = null;
            }
        }

        int entry = 0;
        for (int iSlot = 0; iSlot < BattleConstants.MAX_SQUAD_SIZE; iSlot++)
        {
            GameObject card = SquadUtils.GetCardAt(evt.Squad(), iSlot);
            // An empty slot takes one entry, and a card takes one entry for each of its attacks.
            int numAttacks = CardUtils.IsEmpty(card) ? 1 : CardUtils.NumberOfAttacks(card);

            for (int iAttack = 1; iAttack <= numAttacks; ++iAttack)
            {
                // With active 1, a first card with two attacks fills indexes 1 and 3, and the next
                // slot starts at index 5.
                int slot = entry++ * 2 + active;
                FillSlot(slot, card);
            }
        }

        return false;
    }

    private void FillSlot(int slot, GameObject card)
    {
        // Grows the list with nulls when a wave needs more entries; the other army's positions in
        // the new area stay null until it fills them.
        while (slot >= _cards.Count)
        {
            _cards.Add(null);
        }
        _cards[slot] = card;
    }

    protected override void DoAdvanceTurn()
    {
        _positionIndex++;
        if (_positionIndex >= _cards.Count)
        {
            _positionIndex = 0;
        }

        // Recurse to next turn if we are at a dead index
        if (_cards[_positionIndex] == null || !CardUtils.IsAlive(_cards[_positionIndex]))
        {
            // AdvanceTurn clears the ready card and, while not preempted, calls back here for the
            // next index.
            AdvanceTurn();
            return;
        }

        GameLog.Log(string.Format("[TurnManager] Turn Advanced to: {0}, slot: {1}", currentPlayer, currentReadySlot), "BATTLE");
        // The acting army and slot come from the entry's card rather than from its index.
        currentPlayer = CardUtils.GetArmyType(_cards[_positionIndex]);
        currentReadySlot = CardUtils.SquadSlot(_cards[_positionIndex]);
    }
    

	public override List<GameObject> OrderEstimation(int depth)
	{
		// Clear the list
		_orderEstimationList.Clear();

		// The current card is the very first one
		mEstimationPositionIndex = _positionIndex;
		// The result starts with the current entry and adds up to depth more, so depth 5 gives at
		// most 6 cards. It is the same list object on each call and is cleared by the next one.
		_orderEstimationList.Add(_cards[mEstimationPositionIndex]);

		// Add the next depth cards
		for (int iAdvance = 0; iAdvance < depth; ++iAdvance)
		{
			// A separate index is advanced, so the real turn position does not move.
			AdvanceEstimation();
		}

		return _orderEstimationList;
	}

	private void AdvanceEstimation()
	{
		// Find the next non-null and alive entry
		for (int i = 0; i < _cards.Count; ++i)
		{
			// At most one full lap is searched; if no entry is alive, nothing is added for that
			// step. With one live card, the lap wraps back to it, so depth 5 lists it 6 times.
			mEstimationPositionIndex++;
			if (mEstimationPositionIndex >= _cards.Count)
			{
				mEstimationPositionIndex = 0;
			}

			// If it's a valid one, stop, else continue searching
			if (_cards[mEstimationPositionIndex] != null
				&& CardUtils.IsAlive(_cards[mEstimationPositionIndex]))
			{
				_orderEstimationList.Add(_cards[mEstimationPositionIndex]);
				break;
			}
		}
	}
}
