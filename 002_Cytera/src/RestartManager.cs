/*
 * Builds and starts the restart chain of game actions, following the same pattern as
 * GameInitManager. It uses its own DM_CHAIN_GAME_RESTART dependency manager and GAME_RESTART
 * timer. The two constructor flags are kept and passed into the clear-data and authentication
 * restart actions when Execute registers them.
 */
using UnityEngine;
using Cytera.Core;

public class RestartManager : IInitializationManager
{
	public const string DM_CHAIN_GAME_RESTART = "DM_CHAIN_GAME_RESTART";

	private readonly bool _clearCaches;
	private readonly bool _reauthenticate;

	public RestartManager(bool clearCaches, bool reauthenticate, DMDelegate onComplete = null)
	{
		_clearCaches = clearCaches;
		_reauthenticate = reauthenticate;
		
		_dependencyManager = new DependencyManager(DM_CHAIN_GAME_RESTART, GameManager.EventManager);
		// Assignment comes first, then +=, so the caller's handler and StopTimer both run on
		// completion. Reversing the two lines would drop StopTimer.
		_dependencyManager.OnComplete = onComplete;
		_dependencyManager.OnComplete += StopTimer;
	}

	private void StopTimer(params object[] myParams)
	{
		GameManager.InstrumentationManager.StopAndReportTimer("GAME_RESTART", "LOAD_TIMES_THRESHOLD", "GAME_LOAD", "GAME_RESTART");
	}
    
	public override void Execute()
	{
		GameManager.InstrumentationManager.StartTimer("GAME_RESTART");

		// Among the dependencies declared in the constructors here: the connection test precedes
		// the transaction flush, and cleared data precedes default localization. Authentication
		// precedes start game, and the processed world, player, wanderers and localization steps
		// all feed PauseCompleteRestartAction.
		_dependencyManager.RegisterAction(new ELVOFENAnalyticsRestartPauseAction());
		_dependencyManager.RegisterAction(new ELVOFENAnalyticsRestartResumeAction());
		_dependencyManager.RegisterAction(new NotifyEventRestartAction());
		_dependencyManager.RegisterAction(new TestConnectionRestartAction());
		_dependencyManager.RegisterAction(new FlushTransactionsRestartAction());
		_dependencyManager.RegisterAction(new ClearDataRestartAction(_clearCaches));
		_dependencyManager.RegisterAction(new InitializeDefaultLocalizationRestartAction());

		_dependencyManager.RegisterAction(new AuthenticationRestartAction(_reauthenticate));
		_dependencyManager.RegisterAction(new StartGameRestartAction());
		_dependencyManager.RegisterAction(new AcquireWorldRestartAction());
		_dependencyManager.RegisterAction(new ProcessWorldRestartAction());
		_dependencyManager.RegisterAction(new AcquirePlayerRestartAction());
		_dependencyManager.RegisterAction(new ProcessPlayerRestartAction());
		_dependencyManager.RegisterAction(new AcquireWanderersRestartAction());
		_dependencyManager.RegisterAction(new InitializeResourceServiceRestartAction());
		_dependencyManager.RegisterAction(new PreloaderRestartAction());
		_dependencyManager.RegisterAction(new AcquireFontRestartAction());
		_dependencyManager.RegisterAction(new AcquireLocalizationRestartAction());
		_dependencyManager.RegisterAction(new ProcessLocalizationRestartAction());
		_dependencyManager.RegisterAction(new PauseCompleteRestartAction());

		_dependencyManager.StartActions();
	}
}
