/*
 * Builds and starts the startup chain of game init actions. The constructor creates a dependency
 * manager named DM_CHAIN_GAME_INIT on the game's event manager and wires its completion callback.
 * Execute starts the GAME_INIT timer, registers every init action and calls StartActions. When the
 * chain completes, StopTimer reports the elapsed GAME_INIT time. Progress, cleanup and hard
 * restart come from the IInitializationManager base, which uses the same dependency manager.
 */
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Sets up a dependency chain of GameInitActions and handles the initialization of the game's base modules.
/// </summary>
public class GameInitManager : IInitializationManager
{
	public const string DM_CHAIN_GAME_INIT = "DM_CHAIN_GAME_INIT";

	public GameInitManager(DMDelegate onComplete = null) :base()
	{
        
		_dependencyManager = new DependencyManager(DM_CHAIN_GAME_INIT, GameManager.EventManager);
		// Plain assignment replaces any handler already on OnComplete, so it must come before
		// StopTimer is added. With a null onComplete, the += below leaves StopTimer as the only
		// handler.
		_dependencyManager.OnComplete = onComplete;
		_dependencyManager.OnComplete += StopTimer;
	}

	/// <summary>
	/// Completion handler that ignores its params array. It stops the timer keyed GAME_INIT, which
	/// Execute starts, and reports it with the LOAD_TIMES_THRESHOLD and GAME_LOAD arguments.
	/// </summary>
	private void StopTimer(params object[] myParams)
	{
		GameManager.InstrumentationManager.StopAndReportTimer("GAME_INIT", "LOAD_TIMES_THRESHOLD", "GAME_LOAD", "GAME_INIT");
	}
    
	public override void Execute()
	{
		GameManager.InstrumentationManager.StartTimer("GAME_INIT");

		// the following sequence of actions gets run through when the app starts
        
		_dependencyManager.RegisterAction(new InitializeDefaultLocalizationInitAction());
		// Registration order is not the only ordering. Each action can name prerequisites by ID in
		// its own constructor, as the restart actions do with AddDependency.
		_dependencyManager.RegisterAction(new SetupServicesInitAction());
		_dependencyManager.RegisterAction(new ELVOFENAnalyticsInitAction());
		_dependencyManager.RegisterAction(new ELVOFENAnalyticsInitResumeAction());
		_dependencyManager.RegisterAction(new CheckForPreviousCrashAction());
		_dependencyManager.RegisterAction(new InitializePlatformAction());
		_dependencyManager.RegisterAction(new ReportGameLoadInitAction());
		_dependencyManager.RegisterAction(new InitializeDialogsInitAction());
		_dependencyManager.RegisterAction(new TestDeviceProfileInitAction());
		_dependencyManager.RegisterAction(new TestConnectionInitAction());
		_dependencyManager.RegisterAction(new AcquireAnalyticsInitAction());
		_dependencyManager.RegisterAction(new AuthenticationInitAction());
		_dependencyManager.RegisterAction(new RegistrationInitAction());
		_dependencyManager.RegisterAction(new StartGameInitAction());
		_dependencyManager.RegisterAction(new InitializeReportingInitAction());
		_dependencyManager.RegisterAction(new AcquireWorldInitAction());
		_dependencyManager.RegisterAction(new ProcessWorldInitAction());
		_dependencyManager.RegisterAction(new AcquirePlayerInitAction());
		_dependencyManager.RegisterAction(new ProcessPlayerInitAction());
		_dependencyManager.RegisterAction(new AcquireWanderersInitAction());
		_dependencyManager.RegisterAction(new TestDeviceProfileReduxInitAction());
		_dependencyManager.RegisterAction(new InitializeManagersInitAction());
		_dependencyManager.RegisterAction(new InitializeLibrariesInitAction());
		_dependencyManager.RegisterAction(new InitializeBurstlyAction());
		_dependencyManager.RegisterAction(new InitializeInAppShopInitAction());
		_dependencyManager.RegisterAction(new ProcessAnalyticsInitAction());
		_dependencyManager.RegisterAction(new InitializeResourceServiceInitAction());
		_dependencyManager.RegisterAction(new StartPreloaderInitAction());
		_dependencyManager.RegisterAction(new AcquireFontInitAction());
		_dependencyManager.RegisterAction(new AcquireLocalizationInitAction());
		_dependencyManager.RegisterAction(new ProcessLocalizationInitAction());
		_dependencyManager.RegisterAction(new AgeGateInitAction());
		_dependencyManager.RegisterAction(new InitializeAgeGateManagerAction());
		_dependencyManager.RegisterAction(new TestBlockDeviceInitAction());
		_dependencyManager.RegisterAction(new TestLowPerformanceDeviceInitAction());
		_dependencyManager.RegisterAction(new TestAndroidResourcesInitAction());
		_dependencyManager.RegisterAction(new InitializeGameCenterInitAction());
		_dependencyManager.RegisterAction(new InitializeFacebookAction());

		// Comes after the last RegisterAction call, so the full set of actions is registered
		// before the chain is started.
		_dependencyManager.StartActions();
	}
}
