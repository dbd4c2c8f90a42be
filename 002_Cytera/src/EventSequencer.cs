/*
 * Collects battle events and drives a turn handler with them each frame. Start subscribes one
 * handler to eight battle event types and adds an ES_TurnHandler2 component to the same object;
 * each received event is handed to it with AddEvent, and Update calls its SyncedUpdate. OnDestroy
 * detaches the same eight listeners.
 */
using Cytera.Core;

public class EventSequencer : UnityEngine.MonoBehaviour
{
	public static string CAMERA_READY_GUID = "_CAMERA_READY";
	private ES_TurnHandler2 _turnHandler;
	
	void Start()
	{
		BattleHelper.BattleEventManager.AddListener<PowerUsedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<EffectAppliedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<EffectModifiedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<EffectOngoingEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<EffectRemovedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<EffectResponseReflectionEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<HpChangedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.AddListener<ActionCompleteEvent>(HandleIncomingEvent);

		_turnHandler = gameObject.AddComponent<ES_TurnHandler2>();
	}
	
	void OnDestroy()
	{
		BattleHelper.BattleEventManager.DetachListener<PowerUsedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<EffectAppliedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<EffectModifiedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<EffectOngoingEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<EffectRemovedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<EffectResponseReflectionEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<HpChangedEvent>(HandleIncomingEvent);
		BattleHelper.BattleEventManager.DetachListener<ActionCompleteEvent>(HandleIncomingEvent);
	}
	
	/// <summary>
	/// Shared by all eight subscriptions, so it takes the common BaseEvent type.
	/// </summary>
	private bool HandleIncomingEvent(BaseEvent evt)
	{
		// Only hands the event over; any sequencing happens later in the handler's SyncedUpdate,
		// driven from Update.
		_turnHandler.AddEvent(evt);
		
		return false;
	}
	
	//this is updating the game logic, not the UI, that is done through coroutines
	void Update()
	{
		_turnHandler.SyncedUpdate();
	}
}
