/*
 * Instruction that reveals the battle view once loading ends. Execute hands DoWork to the
 * coroutine service. DoWork hides the loading screen behind a transition if needed, starts the
 * wipe, reports load time, restarts frame sampling, sets portrait visibility and then completes.
 */
using System.Collections;
using Cytera.Core;
using Cytera.ExportedCode;

internal class TurnOnCamera : AbstractInstruction
{
	private readonly bool _showCards;

	public TurnOnCamera(bool showCards)
	{
		_showCards = showCards;
	}

	public override void Execute()
	{
		state = ActivityScriptSequencer.SequenceState.RUNNING;
		ICoroutineService service = ServiceLocator.GetService<ICoroutineService>();
		service.ProcessWork(DoWork());
	}

	public override void Update()
	{}

	private IEnumerator DoWork()
	{
		if (BattleManager.Instance.LoadingScreenNode.activeSelf)
		{
			IEnumerator enumerator = TransitionUtil.DoRandomTransition(2f);
			// Stepping the transition by hand and yielding each value means the loading screen is
			// hidden only after the 2-second transition has run.
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}

			BattleManager.Instance.LoadingScreenNode.SetActive(false);
			BattleManager.Instance.PortraitManager.cameraNode.SetActive(true);
		}

		WipeHandler.start = true;

		// One frame passes between starting the wipe and reporting the load time.
		yield return null;

		if (GameManager.ReportingManager.ShouldReport("LOAD_TIMES_THRESHOLD"))
		{
			GameManager.InstrumentationManager.StopAndReportTimer("MISSION_LOAD", "LOAD_TIMES_THRESHOLD", "MISSION_LOAD",
				BattleManager.Instance.BattleContext().GetMissionName());
		}

		BattleManager.Instance.RestartFrameSampling();

		BattleManager.Instance.PortraitManager.hidePortraitsNode.SetActive(_showCards);

		state = ActivityScriptSequencer.SequenceState.COMPLETED;
	}
}
