/*
 * Runs the game in networked mode against a GameServer started on a free loopback port and serving
 * the GameData folder next to the tests. xUnit builds a new instance for each test, so the
 * constructor starts a fresh server and Dispose stops it. Tests start a new device pointed at the
 * server for both play and the connection test. They act as a second device by posting forms to
 * the server's api endpoints and push the game's own transactions through a flush. They cover
 * registration, the world and player download, a batched sale, renames, and the dialogs for a
 * taken session and a stopped server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Cytera.Core;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The networked mode against the game-server stand-in, started on a free loopback port for each test.</summary>
public class NetworkTests : IDisposable
{
    /// <summary>
    /// One HttpClient is shared by every test, as a static field, since it holds no state tied to a
    /// single server.
    /// </summary>
    private static readonly HttpClient Http = new HttpClient();
    private readonly GameServer _server;

    public NetworkTests()
    {
        _server = new GameServer(FreePort(), Path.Combine(AppContext.BaseDirectory, "GameData"));
        _server.Start();
    }

    public void Dispose()
    {
        _server.Dispose();
    }

    /// <summary>A new device starts the networked dev preset pointed at the stand-in, as the start's --server does.</summary>
    private void StartOnline()
    {
        Started(30, new ConfigDevBuild(), true, (ConfigConstants.SERVER_ADDRESS, _server.Address),
            (ConfigConstants.CONNECTION_TEST_ADDRESS, _server.Address));
    }

    /// <summary>What another device sends: a form post to an endpoint; the reply's body.</summary>
    private string Post(string endpoint, params string[] fields)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        // Fields come as name and value pairs, and the i + 1 < Length test drops a trailing
        // unpaired name; three fields give one entry. A repeated name keeps its last value.
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        // The tests run synchronously, so the post and the body read block on Result.
        return Http.PostAsync(_server.Address + "api/" + endpoint, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Runs the queued transactions through a batch until the server has answered.</summary>
    private static void Send(IPlayerTransaction transaction)
    {
        GameManager.TransactionManager.QueueTransaction(transaction);
        // FlushAll sends the queue. The wait ends only when no transaction is still waiting on the
        // server, so the reply has been processed by then.
        GameManager.TransactionManager.FlushAll();
        RunUntil(() => GameManager.TransactionManager.ServerQueueCount() == 0);
    }

    [Fact]
    public void NewDeviceRegistersStartsAndTakesWorldPlayerAndHelpersFromTheServer()
    {
        // Another device registers first, so this device becomes user 2, and Player1 is there to
        // come back as its only helper.
        Post("register", "deviceId", "another device");
        StartOnline();

        Assert.Equal("2", NetworkUtils.Instance.UserId);
        Assert.Equal("Player2", NetworkUtils.Instance.UserName);
        Assert.True(NetworkUtils.Instance.ServerTimeActive);
        // The saved world must match the server's worldJson.json character for character, and the
        // saved version must match the one NetworkUtils reports.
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
        // 500 is the new player's starting soft money; the sale's price must be added exactly
        // once, not once locally and again from the server.
        Assert.Equal(500 + card.SellPrice(), GameManager.Player.CurrencyManager().SoftMoney);
        Assert.Null(GameManager.Player.InventoryManager().GetCardById(card.GetId()));
    }

    [Fact]
    public void RenameTheServerRefusesReachesItsErrorAndAnAcceptedOneIsTheLast()
    {
        StartOnline();
        IPersistenceService persistence = ServiceLocator.GetService<IPersistenceService>(true);
        List<string> results = new List<string>();

        // The name with spaces and a hyphen is refused. The second rename waits for the first's
        // answer, which fixes the order of the results.
        persistence.RenameUser("Not A-Z", delegate { results.Add("renamed"); }, error => results.Add("refused"));
        RunUntil(() => results.Count == 1);
        persistence.RenameUser("Vex", delegate { results.Add("renamed"); }, error => results.Add("refused"));
        RunUntil(() => results.Count == 2);

        Assert.Equal(new[] { "refused", "renamed" }, results);
        Assert.Equal("Vex", NetworkUtils.Instance.UserName);
        // After one accepted rename, CanRenameUser turns false.
        Assert.False(NetworkUtils.Instance.CanRenameUser);
    }

    [Fact]
    public void AnotherDeviceTakingTheSessionShowsItsDialogAndAStoppedServerTheNoConnectionDialog()
    {
        StartOnline();
        // A startgame for the same user from another device means the next batch the game sends is
        // answered with the multiple-devices dialog.
        Post("startgame", "uid", NetworkUtils.Instance.UserId);

        GameManager.TransactionManager.QueueTransaction(new SellCardTransaction(GameManager.Player.InventoryManager().GetCards()[0]));
        GameManager.TransactionManager.FlushAll();
        RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(MultipleDeviceDialog)).Length > 0);

        // With the server stopped mid-session, the game's next contact must end in the
        // no-connection dialog.
        _server.Dispose();
        RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(NoConnectionDialog)).Length > 0);
    }
}
