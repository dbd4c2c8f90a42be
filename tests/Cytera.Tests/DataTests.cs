using System;
using Cytera.Core;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

// The game has its own global Assert.
using Assert = Xunit.Assert;

/// <summary>The world and player data as the start-up chain loads them offline, and the player's progress kept between runs.</summary>
public class DataTests
{
    /// <summary>
    /// A new run as far as the start-up chain: a new process, the GameManager's object awoken with the preset (its Start,
    /// which runs the chain, held back) and the offline persistence service registered as SetupServicesInitAction
    /// registers it. Not on a new device, the saved PlayerPrefs stay.
    /// </summary>
    private static IPersistenceService NewRun(IConfigFile preset, bool newDevice = true)
    {
        StartupTests.NewProcess(newDevice);
        IConfigFile previous = GameManager.ConfigPreset;
        GameManager.ConfigPreset = preset;
        EngineLoop.CreateSceneRoot("GameManager", typeof(GameManager)).GetComponent<GameManager>().enabled = false;
        GameManager.ConfigPreset = previous;
        IPersistenceService persistence = new LocalPersistenceService();
        ServiceLocator.Register<IPersistenceService>(persistence);
        return persistence;
    }

    /// <summary>The chain's data steps in its order: start game, acquire and process the world, then the player.</summary>
    private static Player LoadGame(IPersistenceService persistence)
    {
        persistence.StartGame(delegate { });
        persistence.GetWorld(delegate { });
        Assert.True(GameManager.DataManager.ProcessData());
        Assert.True(GameManager.Player.AcquireData());
        GameManager.Player.ProcessData();
        return GameManager.Player;
    }

    private static int[] Currencies(Player player)
    {
        CurrencyManager currencies = player.CurrencyManager();
        return new[] { currencies.SoftMoney, currencies.HardMoney, currencies.PvpMoney };
    }

    [Fact]
    public void ProcessDataBuildsPrototypesFromTheWorldJson()
    {
        NewRun(new ConfigUnitTest());
        PlayerPrefs.SetString(GameConstants.PREFS_WORLD_JSON, @"{
            ""props"": {""PVPEnergyCost"": 5},
            ""powers"": [{""id"": ""zap"", ""powerName"": ""POWER_ZAP"", ""recharge"": 2}],
            ""cards"": [{""id"": ""hero"", ""cardTier"": ""t1"", ""attack"": 12, ""hp"": 40, ""activePowers"": [""zap""]}]}");

        DataManager data = GameManager.DataManager;
        Assert.True(data.ProcessData());
        CardPrototype card = data.GetCard("hero");
        Assert.Equal(new[] { 12, 40 }, new[] { card.attack, card.hp });
        Assert.Equal(2, data.GetPower(card.activePowers[0]).recharge);
        Assert.Equal(5, data.GetPropAsInt("PVPEnergyCost"));
        Assert.Null(data.GetCard("nobody"));
        Assert.Throws<ApplicationException>(() => data.GetCard("nobody", true));
    }

    [Fact]
    public void PlayerLoadsTheLocalPlayerJson()
    {
        Player empty = LoadGame(NewRun(new ConfigUnitTest()));
        Assert.Equal(new[] { 500, 25, 0 }, Currencies(empty));
        Assert.Equal(2, empty.InventoryManager().GetCurrentCardCount);
        Assert.Equal(2, empty.SquadManager().GetMainSquad().FilledCards());

        Player advanced = LoadGame(NewRun(new ConfigRobby()));
        Assert.Equal(new[] { 5000, 200, 10 }, Currencies(advanced));
        Assert.Equal(5, advanced.InventoryManager().GetCurrentCardCount);
        Assert.Equal(8, advanced.InventoryManager().Parts().GetCurrentCount());
        Assert.Equal("ranger_t2", advanced.SquadManager().GetPVPSquad().GetCards()[0].GetPrototypeId());
    }

    [Fact]
    public void AcquireDataWithoutPlayerDataOrLocalJsonRaisesUnrecoverableError()
    {
        NewRun(new ConfigUnitTest());
        Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON, false);
        UnrecoverableErrorEvent raised = null;
        GameManager.AddListener<UnrecoverableErrorEvent>(e => { raised = e; return EventManager.CONTINUE_PROCESSING; }, EventManager.Priority.FIRST);

        Assert.False(GameManager.Player.AcquireData());
        EngineLoop.Frame();
        Assert.NotNull(raised);
    }

    [Fact]
    public void APlayedChangeIsSavedOfflineAndBackAfterARestart()
    {
        Player player = LoadGame(NewRun(new ConfigRobby()));
        GameManager.TransactionManager.Activate();
        GameManager.TransactionManager.QueueTransaction(new BuyCardSpaceTransaction());
        GameManager.TransactionManager.FlushAll();
        Assert.Equal(new[] { 190, 45 }, new[] { player.CurrencyManager().HardMoney, player.InventoryManager().SoftCardLimit });

        Player restarted = LoadGame(NewRun(new ConfigRobby(), false));
        Assert.Equal(new[] { 190, 45 }, new[] { restarted.CurrencyManager().HardMoney, restarted.InventoryManager().SoftCardLimit });
    }
}
