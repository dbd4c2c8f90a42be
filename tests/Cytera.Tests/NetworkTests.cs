using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Cytera.Core;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The networked mode against the game-server stand-in, started on a free loopback port for each test.</summary>
public class NetworkTests : IDisposable
{
    private static readonly HttpClient Http = new HttpClient();
    private readonly GameServer _server;

    public NetworkTests()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "GameData"));
        _server.Start();
    }

    public void Dispose()
    {
        _server.Dispose();
        Settings.Values.Remove(ConfigConstants.SERVER_ADDRESS);
        Settings.Values.Remove(ConfigConstants.CONNECTION_TEST_ADDRESS);
    }

    /// <summary>A new device starts the networked dev preset pointed at the stand-in, as the start's --server does.</summary>
    private void StartOnline()
    {
        typeof(NetworkUtils).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Settings.Values[ConfigConstants.SERVER_ADDRESS] = Settings.Values[ConfigConstants.CONNECTION_TEST_ADDRESS] = _server.Address;
        StartupTests.StartGame(30, new Settings(new ConfigDevBuild()));
        StartupTests.RunUntil(() => GameManager.Instance != null && GameManager.IsInitialized);
    }

    /// <summary>What another device sends: a form post to an endpoint; the reply's body.</summary>
    private string Post(string endpoint, params string[] fields)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        return Http.PostAsync(_server.Address + "api/" + endpoint, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Runs the queued transactions through a batch until the server has answered.</summary>
    private static void Send(IPlayerTransaction transaction)
    {
        GameManager.TransactionManager.QueueTransaction(transaction);
        GameManager.TransactionManager.FlushAll();
        StartupTests.RunUntil(() => GameManager.TransactionManager.ServerQueueCount() == 0);
    }

    [Fact]
    public void NewDeviceRegistersStartsAndTakesWorldPlayerAndHelpersFromTheServer()
    {
        Post("register", "deviceId", "another device");
        StartOnline();

        Assert.Equal("2", NetworkUtils.Instance.UserId);
        Assert.Equal("Player2", NetworkUtils.Instance.UserName);
        Assert.True(NetworkUtils.Instance.ServerTimeActive);
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData", "worldJson.json")),
            PlayerPrefs.GetString(GameConstants.PREFS_WORLD_JSON));
        Assert.Equal(NetworkUtils.Instance.WorldVersion, PlayerPrefs.GetString(GameConstants.PREFS_WORLD_VERSION));
        Assert.Equal(500, GameManager.Player.CurrencyManager().SoftMoney);
        Assert.Equal("Player1", GameManager.Player.FriendManager().GetBattleWanderers().Single().GetName());
    }

    [Fact]
    public void SoldCardReachesTheServerInABatchAndItsReplyIsProcessed()
    {
        StartOnline();
        PlayerCardInstance card = GameManager.Player.InventoryManager().GetCards()[0];
        SellCardTransaction sale = new SellCardTransaction(card);
        bool answered = false;
        sale.OnServerComplete = delegate { answered = true; };

        Send(sale);

        // The currencies are taken from the batch's status: the server has credited the sale too.
        Assert.True(answered);
        Assert.Equal(500 + card.SellPrice(), GameManager.Player.CurrencyManager().SoftMoney);
        Assert.Null(GameManager.Player.InventoryManager().GetCardById(card.GetId()));
    }

    [Fact]
    public void RenameTheServerRefusesReachesItsErrorAndAnAcceptedOneIsTheLast()
    {
        StartOnline();
        IPersistenceService persistence = ServiceLocator.GetService<IPersistenceService>(true);
        List<string> results = new List<string>();

        persistence.RenameUser("Not A-Z", delegate { results.Add("renamed"); }, error => results.Add("refused"));
        StartupTests.RunUntil(() => results.Count == 1);
        persistence.RenameUser("Vex", delegate { results.Add("renamed"); }, error => results.Add("refused"));
        StartupTests.RunUntil(() => results.Count == 2);

        Assert.Equal(new[] { "refused", "renamed" }, results);
        Assert.Equal("Vex", NetworkUtils.Instance.UserName);
        Assert.False(NetworkUtils.Instance.CanRenameUser);
    }

    [Fact]
    public void AnotherDeviceTakingTheSessionShowsItsDialogAndAStoppedServerTheNoConnectionDialog()
    {
        StartOnline();
        Post("startgame", "uid", NetworkUtils.Instance.UserId);

        GameManager.TransactionManager.QueueTransaction(new SellCardTransaction(GameManager.Player.InventoryManager().GetCards()[0]));
        GameManager.TransactionManager.FlushAll();
        StartupTests.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(MultipleDeviceDialog)).Length > 0);

        _server.Dispose();
        StartupTests.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(NoConnectionDialog)).Length > 0);
    }
}
