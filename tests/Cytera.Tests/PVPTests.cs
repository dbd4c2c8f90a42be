/*
 * Drives the arena through its screens as a player would: each test starts the game from a preset,
 * taps scene objects by their hierarchy paths, and runs engine frames until a dialog or label
 * appears. It then checks on-screen text, currencies, energy and the PVP manager's state.
 * OpenArena is the shared entry for all tests but ArenaBelowTheMinimumLevelRefusesToFight, and it
 * clears the greeting dialogs so that later waits see only the dialogs the test itself opens. Two
 * subclasses of the offline persistence service are registered once the arena is open: one records
 * transactions, the other serves a leaderboard. ToMain, Tap, WaitFor and RunUntil come from the
 * static import of StartupTests.
 */
using System.Collections.Generic;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The arena's jobs, from the bottom bar's arena button, for the advanced player (level 4, bronze league, attacked twice).</summary>
public class PVPTests
{
    /// <summary>The offline service, noting the transactions it is handed.</summary>
    private class NotingPersistence : LocalPersistenceService
    {
        /// <summary>
        /// Accumulates every batch in the order it is handed over, across calls, and is never
        /// cleared, so tests check that a transaction exists rather than counting them.
        /// </summary>
        public readonly List<IPlayerTransaction> Sent = new List<IPlayerTransaction>();

        public override void ProcessTransactions(List<IPlayerTransaction> trans, bool retry, PersistenceCallback onSuccess, FailureCallback onError)
        {
            // Recorded before the base call, so the list already holds the batch if the base runs
            // its callbacks synchronously.
            Sent.AddRange(trans);
            base.ProcessTransactions(trans, retry, onSuccess, onError);
        }
    }

    /// <summary>
    /// The game started with the advanced player's preset and the features turned on, through the start screen to the
    /// arena; the dialogs that greet the player there are closed.
    /// </summary>
    private static PVPManager OpenArena(params (string Key, object Value)[] features)
    {
        // The feature switches given to OpenArena are passed on unchanged as key and value pairs.
        ToMain(30, new ConfigRobby(), true, features);
        // The message of the day greets the player; back closes it.
        RunUntil(() => GameManager.DialogManager.IsDialogShowing());
        Input.SetKeyDown(KeyCode.Escape);
        // Tapping only after the dialog is gone keeps the tap from landing while the message still
        // covers the screen.
        RunUntil(() => !GameManager.DialogManager.IsDialogShowing());
        Tap("b_Arena");
        // The null check comes first because Instance is null until the arena scene exists, and
        // reading PVPMainFrame before that would throw.
        RunUntil(() => PVPSceneManager.Instance != null && PVPSceneManager.Instance.PVPMainFrame.gameObject.activeInHierarchy);
        // The attacks since the last visit, then the league's rewards (once a day).
        Tap("PVPRecentHistoryDialog(Clone)/SingleButtonWidget/Container/OriginPrefab(Clone)/_Button");
        // Both taps expect their dialog to be present, which these tests rely on for the advanced
        // player's first visit of the run.
        Tap("LeaguesRewardDialog(Clone)/SingleButtonWidget/Container/OriginPrefab(Clone)/_Button");
        RunUntil(() => !GameManager.DialogManager.IsDialogShowing());
        // Returned so that tests can read or change arena state directly, not only through the
        // screen.
        return GameManager.Player.PVPManager();
    }

    private static string Text(string name)
    {
        // ScreenText.Find returns null for a missing path, as the Assert.Null checks show, so Text
        // on a missing object throws instead of comparing against null.
        return ScreenText.Find(name).GetComponent<UILabel>().text;
    }

    private static void TapButton(string widget)
    {
        // Each clickable button sits at the same path under its widget, so callers name only the
        // widget.
        Tap(widget + "/Container/OriginPrefab(Clone)/_Button");
    }

    /// <summary>The introduced opponent's squad comes on, then every card of the army goes down.</summary>
    private static void Defeat(ArmyType army)
    {
        TapButton("PVPOpponentIntroduceDialog(Clone)/SingleButtonWidget");
        // Waiting until the NPC squad is shown with living members means the loop below acts on a
        // squad that is on the field; without the wait, the loop could find no living NPC cards
        // and the battle would not end.
        RunUntil(() => ScreenText.Find("Viz_NPC_Card0") != null
            && SquadUtils.GetLivingCount(BattleManager.Instance.GetCurrentSquadFor(ArmyType.NPC)) > 0);
        // The living members are read once, and each takes damage equal to its own hp, so a card
        // with 40 hp takes Damage(40) and drops to zero in one hit.
        foreach (GameObject card in SquadUtils.GetLivingMembers(BattleManager.Instance.GetCurrentSquadFor(army)))
        {
            Killable killable = card.GetComponent<Killable>();
            killable.Damage(killable.hp);
        }
    }

    [Fact]
    public void ArenaRunWonWaveByWavePaysTheLeagueBountiesOfTheBeatenEnemies()
    {
        OpenArena();
        // Read before the run so that the payout is checked as a difference and not against a
        // fixed balance.
        int bounties = GameManager.Player.CurrencyManager().PvpMoney;
        TapButton("BattleButton");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        Defeat(ArmyType.NPC);
        WaitFor("PVPArenaDefeatWaveDialog(Clone)");
        Assert.Equal("Battle 1 won!", Text("PVPArenaDefeatWaveDialog(Clone)/TitleWidget/Container/OriginPrefab(Clone)/TitleText"));
        TapButton("PVPArenaDefeatWaveDialog(Clone)/RightButtonWidget");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        Defeat(ArmyType.NPC);
        WaitFor("PVPArenaDefeatWaveDialog(Clone)");
        Assert.Equal("Battle 2 won!", Text("PVPArenaDefeatWaveDialog(Clone)/TitleWidget/Container/OriginPrefab(Clone)/TitleText"));
        // The right button (as at 248) brings another opponent, while the left button ends the run
        // and leads to the won dialog.
        TapButton("PVPArenaDefeatWaveDialog(Clone)/LeftButtonWidget");
        WaitFor("PVPArenaBattleWonDialog(Clone)");

        // Two enemies beaten in the bronze league: its first two bounties, 1 and 1.
        Assert.Equal("Opponents defeated: 2", Text("PVPArenaBattleWonDialog(Clone)/DefeatedEnemyLabel"));
        Assert.Equal("x 2", Text("PVPArenaBattleWonDialog(Clone)/BountiesAmount"));
        Assert.Equal(bounties + 2, GameManager.Player.CurrencyManager().PvpMoney);
        // Energy is charged once for the run, not once per wave. The lost test shows 5 per battle,
        // so 30 becomes 25 here.
        Assert.Equal(25, GameManager.Player.EnergyManager().CurrentEnergy);
    }

    [Fact]
    public void ArenaBelowTheMinimumLevelRefusesToFight()
    {
        // A new player (level 1) from the opening crawl to the arena.
        ToMain();
        Tap("b_Arena");
        TapButton("BattleButton");
        // Three seconds give any refused transition time to happen before the checks show that the
        // screen and context stayed put.
        EngineLoop.RunSeconds(3f);

        NewPVPMainFrame frame = (NewPVPMainFrame)PVPSceneManager.Instance.PVPMainFrame;
        Assert.True(frame.WelcomeContainer.activeSelf);
        Assert.False(frame.LeagueContainer.activeSelf || frame.NoLeagueContainer.activeSelf);
        Assert.Equal(SceneContext.SceneContextId.PVPMain, SceneContextManager.CurrentContent.ContextId);
        Assert.Equal(20, GameManager.Player.EnergyManager().CurrentEnergy);
    }

    [Fact]
    public void ArenaRunLostShowsTheTrophiesLostAndPaysNothing()
    {
        OpenArena();
        int bounties = GameManager.Player.CurrencyManager().PvpMoney;
        TapButton("BattleButton");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        Defeat(ArmyType.PLAYER);
        WaitFor("PVPArenaBattleLostDialog(Clone)");

        Assert.Equal("Trophies lost", Text("PVPArenaBattleLostDialog(Clone)/TrophyHeaderLabel"));
        // Only the sign is checked, not the amount.
        Assert.True(int.Parse(Text("PVPArenaBattleLostDialog(Clone)/TrophyCountLabel")) < 0);
        Assert.Equal(bounties, GameManager.Player.CurrencyManager().PvpMoney);

        // Fought again from the lost dialog: a fresh battle with a new opponent, the dialog gone.
        TapButton("PVPArenaBattleLostDialog(Clone)/RightButtonWidget");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        Assert.Null(ScreenText.Find("PVPArenaBattleLostDialog(Clone)"));
        // The second battle starts with three living player cards again, although Defeat killed
        // every card of the first squad.
        Assert.Equal(3, SquadUtils.GetLivingCount(BattleManager.Instance.GetCurrentSquadFor(ArmyType.PLAYER)));
        Defeat(ArmyType.PLAYER);
        WaitFor("PVPArenaBattleLostDialog(Clone)");

        // Back to the arena from the battle, whose context has the arena's id.
        TapButton("PVPArenaBattleLostDialog(Clone)/LeftButtonWidget");
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_MAIN && ScreenText.Find("BattleButton") != null);
        // Two lost battles at 5 energy each bring 30 down to 20.
        Assert.Equal("20/30", Text("energyLabel"));
    }

    [Fact]
    public void RevengeOnAnAttackerFromTheHistoryPaysWhatTheAttackTookAndClearsTheEntry()
    {
        PVPManager pvp = OpenArena();
        int bounties = GameManager.Player.CurrencyManager().PvpMoney;
        TapButton("RevengeAdapter");
        Tap("00000000_PVPOpponentViewTemplate/pvpCard");
        WaitFor("PVPRevengePlayerLostDialog(Clone)");
        Assert.Equal("Vex", Text("PVPRevengePlayerLostDialog(Clone)/OpponentUsername"));
        TapButton("PVPRevengePlayerLostDialog(Clone)/RightButtonWidget");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        // The drawer and the revenge dialog stay behind with the arena's scene.
        Assert.Null(ScreenText.Find("PVPRevengeDrawerDialog(Clone)"));
        Assert.Null(ScreenText.Find("PVPRevengePlayerLostDialog(Clone)"));
        Defeat(ArmyType.NPC);
        WaitFor("PVPArenaBattleWonDialog(Clone)");

        // Vex took 2 bounties in the attack; the revenge costs 3 energy.
        Assert.Equal(bounties + 2, GameManager.Player.CurrencyManager().PvpMoney);
        Assert.Equal(27, GameManager.Player.EnergyManager().CurrentEnergy);
        // The avenged attacker's entry is removed, and only the other attacker remains in the
        // history.
        Assert.Equal(new[] { "Morrow" }, pvp.GetHistory().ConvertAll(entry => entry.Opponent.Name));
    }

    [Fact]
    public void RevengeDrawerRedrawsWhenTheServerReportsNewHistory()
    {
        PVPManager pvp = OpenArena();
        TapButton("RevengeAdapter");
        WaitFor("00000000_PVPOpponentViewTemplate/pvpCard");

        // A newer history timestamp drops the history until it is fetched again, and the open drawer follows.
        pvp.ProcessCommandData(SimpleJSON.JSON.Parse("{\"status\": {\"battleHistoryLastTimestamp\": 1400000200000, \"elo\": 500}}"));
        RunUntil(() => ScreenText.Find("00000000_PVPOpponentViewTemplate/pvpCard") == null);
        // The manager's history list is emptied as well, not just the drawer.
        Assert.Empty(pvp.GetHistory());

        // Its tab slides it away.
        TapButton("PVPRevengeDrawerDialog(Clone)/tabbedButtonWidget");
        // The drawer is itself a dialog, so no dialog showing confirms it has closed.
        RunUntil(() => !GameManager.DialogManager.IsDialogShowing());
    }

    [Fact]
    public void ShieldBoughtInTheShieldStoreShowsActiveAndASecondAsksToReplaceIt()
    {
        PVPManager pvp = OpenArena();
        TapButton("ShieldButtonAdapter");
        Tap("00_PurchaseItemFrame(Clone)");
        TapButton("BuyButtonWidget");
        WaitFor("ShieldCountdownLabel");
        Assert.Equal("Shield on", Text("ShieldStateLabel"));
        // The advanced player starts with 200 hard money, as the data tests show, so the shield
        // cost 15.
        Assert.Equal(185, GameManager.Player.CurrencyManager().HardMoney);
        // The range allows up to ten seconds to pass between the purchase and this check on a
        // 86400-second shield.
        Assert.InRange(pvp.ShieldsRemaining(), 86390, 86400);

        TapButton("ShieldButtonAdapter");
        Tap("00_PurchaseItemFrame(Clone)");
        TapButton("BuyButtonWidget");
        WaitFor("ShieldsReplaceWarningDialog");
        Tap("No");
        // Declining the replacement takes no second charge.
        Assert.Equal(185, GameManager.Player.CurrencyManager().HardMoney);
    }

    [Fact]
    public void FightingWithAShieldUpAsksFirstAndTheMatchDropsTheShield()
    {
        PVPManager pvp = OpenArena();
        // Gives an hour of shield directly, without going through the store.
        pvp.ModifyShields(3600);
        TapButton("BattleButton");
        WaitFor("ShieldsActiveWarningDialog");
        Assert.Null(ScreenText.Find("PVPOpponentIntroduceDialog(Clone)"));
        Assert.True(pvp.ShieldsRemaining() > 0);

        TapButton("ShieldsActiveWarningDialog/ConstructedTwoButtonDialog(Clone)/RightButtonWidget");
        WaitFor("PVPOpponentIntroduceDialog(Clone)");
        // Confirming the fight takes the whole shield away, not just part of it.
        Assert.Equal(0, pvp.ShieldsRemaining());
    }

    [Fact]
    public void BackFromTheCrateScreenShowsTheMainFrameAlone()
    {
        OpenArena();
        PVPSceneManager scene = PVPSceneManager.Instance;
        // An empty reward list is enough to open the crate screen.
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPCrateOpenState(new List<IRewardablePlayerChange>())));
        RunUntil(() => scene.crateOpenContainer.activeSelf);
        Assert.False(scene.PVPMainFrame.gameObject.activeSelf);

        Input.SetKeyDown(KeyCode.Escape);
        RunUntil(() => scene.PVPMainFrame.gameObject.activeSelf);
        Assert.False(scene.crateOpenContainer.activeSelf);
    }

    [Fact]
    public void LeaguePromotionMessageShowsItsDialogOnceAndIsConfirmed()
    {
        PVPManager pvp = OpenArena();
        NotingPersistence persistence = new NotingPersistence();
        // Registered after the arena is open, so only transactions from this point on are noted.
        ServiceLocator.Register<IPersistenceService>(persistence);
        LeagueHelper.CreateFakePromotionMessage();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
        WaitFor("LeagueUpgradeDialog(Clone)");

        Assert.Equal("Silver", Text("LeagueUpgradeDialog(Clone)/leagueLabelBig"));
        Assert.Equal("silver1", pvp.GetCurrentLeagueId());
        // The confirmation is sent while the dialog is still showing, before the player closes it.
        RunUntil(() => persistence.Sent.Exists(t => t is ConfirmMessagesTransation));
        Input.SetKeyDown(KeyCode.Escape);
        RunUntil(() => !GameManager.DialogManager.IsDialogShowing());

        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
        EngineLoop.RunSeconds(2f);
        // The same state change brings no dialog the second time, because the message was used up
        // by the first showing.
        Assert.False(GameManager.DialogManager.IsDialogShowing());
        Assert.Equal("Silver", Text("LeagueTierName"));

        // A demotion back to bronze and the season's end wait together; they show one after the other.
        LeagueHelper.CreateFakeDemotionMessage();
        LeagueHelper.CreateFakeSeasonEndMessage();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
        WaitFor("LeagueDowngradeDialog(Clone)");
        Assert.Equal("Bronze", Text("LeagueDowngradeDialog(Clone)/leagueLabelBig"));
        Input.SetKeyDown(KeyCode.Escape);
        WaitFor("EndOfSeasonDialog(Clone)");
        Assert.Equal("bronze1", pvp.GetCurrentLeagueId());
        // More than 259200 seconds, which is three days.
        Assert.True(pvp.GetSecondsRemaininginSeason() > 3 * 24 * 3600);
    }

    [Fact]
    public void LeaderboardFailsOfflineWithItsErrorDialog()
    {
        // With leaderboards on, the plain offline service cannot serve a board, so the league
        // button ends in the error dialog.
        OpenArena((ConfigConstants.FEATURE_ENABLE_LEADERBOARDS, true));
        TapButton("LeagueButton");
        WaitFor("LeaderboardErrorDialog");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("The leaderboard could not be loaded.", Text("LeaderboardErrorDialog/ConstructedSingleButtonDialog(Clone)/BodyText"));
    }

    /// <summary>The offline service, serving the league's board in place of the server: the player on top with a score above the one they now hold.</summary>
    private class BoardPersistence : LocalPersistenceService
    {
        public override void PopulateLeaderboard(LeaderboardInstance leaderboard, PersistenceCallback onComplete, FailureCallback onError)
        {
            // The scores are set relative to the current ELO so that their order holds whatever
            // rating the preset gives: Me at elo+50, Rival at elo+10, Third at elo-10.
            int elo = GameManager.Player.PVPManager().ELO;
            leaderboard.Entries.Add(new LeaderboardEntry(NetworkUtils.Instance.UserId, "Me", 1, 1, elo + 50));
            leaderboard.Entries.Add(new LeaderboardEntry("rival", "Rival", 2, 2, elo + 10));
            leaderboard.Entries.Add(new LeaderboardEntry("third", "Third", 3, 3, elo - 10));
            onComplete();
        }
    }

    [Fact]
    public void LeaderboardPlacesAFallenPlayerRightAfterTheRivalTheyFellBelow()
    {
        PVPManager pvp = OpenArena((ConfigConstants.FEATURE_ENABLE_LEADERBOARDS, true));
        ServiceLocator.Register<IPersistenceService>(new BoardPersistence());
        TapButton("LeagueButton");
        EngineLoop.RunSeconds(1f);
        LeaderboardInstance board = null;
        GameManager.Player.LeaderboardManager().GetLeaderboard(pvp.GetCurrentLeagueId(), b => board = b, null);
        // The served board puts the player first at rank 1, but the manager places them by the ELO
        // they now hold. That value lies between Rival's elo+10 and Third's elo-10, and the ranks
        // are renumbered 1, 2, 3.
        Assert.Equal(new[] { "Rival 1", "Me 2", "Third 3" }, board.Entries.ConvertAll(e => e.Name + " " + e.Rank));
    }

    [Fact]
    public void RenamingRefusesAnEmptyNameAndTakesAGoodOneOnce()
    {
        OpenArena((ConfigConstants.FEATURE_ENABLE_RENAME_USER, true));
        TapButton("ChangeNameButton");
        WaitFor("RenameUserDialog(Clone)");
        TapButton("RenameUserDialog(Clone)/AcceptButtonWidget");
        EngineLoop.RunSeconds(1f);
        // Accepting with the field still empty leaves the dialog open.
        Assert.NotNull(ScreenText.Find("RenameUserDialog(Clone)"));

        // The name is set straight on the input's value rather than typed.
        ScreenText.Find("RenameUserDialog(Clone)/NameInput").GetComponent<UIInput>().value = "Rook";
        TapButton("RenameUserDialog(Clone)/AcceptButtonWidget");
        RunUntil(() => ScreenText.Find("RenameUserDialog(Clone)") == null);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("Rook", Text("UserName"));
        // The button is gone after one rename, so a second rename cannot be started from the
        // arena.
        Assert.Null(ScreenText.Find("ChangeNameButton"));
    }
}
