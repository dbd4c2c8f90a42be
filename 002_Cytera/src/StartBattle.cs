/*
 * Instruction that starts a battle wave and stays RUNNING until an EndBattleWaveEvent arrives.
 * Execute sets up the level's spawn point of interest, subscribes, starts the wave and reports a
 * flagged battle as available. HandleEndBattle unsubscribes, completes, removes the last point of
 * interest and reports a flagged battle as complete.
 */
using Cytera.Core;
using Cytera.ExportedCode;

public class StartBattle : AbstractInstruction
{
	private readonly Level level;
	private readonly string questFlag;
	private readonly bool preventTilt;

	public StartBattle(Level level, string questFlag, bool preventTilt)
	{
		this.level = level;
		this.questFlag = questFlag;
		this.preventTilt = preventTilt;
	}

	public override void Execute()
	{
		state = ActivityScriptSequencer.SequenceState.RUNNING;

		PaperDollManager paperDollManager = BattleManager.Instance.PaperDollManager;

		level.CreateSpawnPOI(paperDollManager.GetSpawnArea(), paperDollManager.GetMaxEnemyHeight(), preventTilt);

		// The listener is added before the wave start event is queued, so the matching end event
		// reaches this instruction.
		BattleHelper.BattleEventManager.AddListener<EndBattleWaveEvent>(HandleEndBattle);
		BattleHelper.BattleEventManager.QueueEvent(new StartBattleWaveEvent());
		// Assigned even when null, which overwrites any flag left from an earlier battle.
		BattleManager.Instance.questFlag = questFlag;
		if (questFlag != null)
		{
			GameManager.EventManager.QueueEvent(new QuestConditionMetEvent(QuestConditionType.FlaggedBattleAvailable, new object[] { questFlag }));
		}
	}

	public override void Update()
	{}

	public bool HandleEndBattle(EndBattleWaveEvent evt)
	{
		// Detaching first means this instruction handles only the first end event it receives.
		BattleHelper.BattleEventManager.DetachListener<EndBattleWaveEvent>(HandleEndBattle);

		state = ActivityScriptSequencer.SequenceState.COMPLETED;
		level.RemoveLastPOI();
		if (questFlag != null)
		{
			GameManager.EventManager.QueueEvent(new QuestConditionMetEvent(QuestConditionType.FlaggedBattleComplete, new object[] { questFlag }));
		}

		return false;
	}
}
