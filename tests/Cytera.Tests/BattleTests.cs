using System;
using System.Collections.Generic;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The missions and their battles as the player reaches them: the world select's chapter, Easy, then the battle in the
/// battle scene, fought by tapping the enemies' figures, and its results. ConfigLocal's player has a ranger and a
/// medic; the first mission sends two raiders.
/// </summary>
public class BattleTests
{
    private const string Exit = "LeftButtonWidget/Container/OriginPrefab(Clone)/_Button";
    private const string Continue = "RightButtonWidget/Container/OriginPrefab(Clone)/_Button";

    private static BattleManager BM
    {
        get { return BattleManager.Instance; }
    }

    /// <summary>The game started on a device that answered the age gate, through the start screen to the world select.</summary>
    private static Player OpenWorlds()
    {
        ToMain();
        WaitFor("StandardChapterPrefab");
        return GameManager.Player;
    }

    /// <summary>The first mission's chapter, then its Easy, until the player's first card waits for an order.</summary>
    private static Player LaunchFirstMission()
    {
        Player player = OpenWorlds();
        Tap("StandardChapterPrefab");
        Tap("easyButton");
        RunUntil(PlayerToAct);
        return player;
    }

    private static bool PlayerToAct()
    {
        return BM != null && BM.CurrentBattleState is ActionSelectState && CardUtils.GetArmyType(BM.ActingCard) == ArmyType.PLAYER;
    }

    private static List<GameObject> Living(ArmyType army)
    {
        return SquadUtils.GetLivingMembers(BM.GetCurrentSquadFor(army));
    }

    /// <summary>On each of the player's turns, a tap on the first living enemy's figure, until the end.</summary>
    internal static void Fight(Func<bool> over)
    {
        RunUntil(() => over() || PlayerToAct());
        while (!over())
        {
            Assert.True(ScreenText.Tap(Living(ArmyType.NPC)[0].GetComponent<DollLink>().PaperDollInstance));
            EngineLoop.RunSeconds(0.5f);
            RunUntil(() => over() || PlayerToAct());
        }
    }

    /// <summary>Every card of the player's squad goes down; the battle sees it at the next turn.</summary>
    private static void Defeat()
    {
        foreach (GameObject card in Living(ArmyType.PLAYER))
        {
            card.GetComponent<Killable>().Damage(card.CurrentHP());
        }
        Assert.True(ScreenText.Tap(Living(ArmyType.NPC)[0].GetComponent<DollLink>().PaperDollInstance));
        WaitFor("MissionContinueDialog");
    }

    [Fact]
    public void TheFirstMissionIsLaunchedForItsEnergyWonByStrikingAndPaysItsRewards()
    {
        Player player = LaunchFirstMission();
        Assert.Equal(18, player.EnergyManager().CurrentEnergy);
        Assert.Equal(2, Living(ArmyType.NPC).Count);
        List<GameObject> dolls = Living(ArmyType.NPC).ConvertAll(card => card.GetComponent<DollLink>().PaperDollInstance);
        int parts = player.InventoryManager().Parts().GetCurrentCount();

        Fight(() => MissionCompleteFrame.Instance != null);
        WaitFor("ExperienceGainedAmount");
        // A figure struck down takes no more taps.
        Assert.DoesNotContain(dolls, doll => doll.GetComponent<Collider>().enabled);

        // The kills' credits, the treasure picked up (a part, when one dropped) and the mission's rewards (50 credits,
        // 30 XP) land in the player's data; the next operation opens and the first counts as mastered on Easy.
        Assert.Equal(500 + BM.LootManager.Credits + 50, player.CurrencyManager().SoftMoney);
        Assert.Equal(parts + BM.LootManager.Treasures.Count, player.InventoryManager().Parts().GetCurrentCount());
        Assert.Equal(30, player.XP);
        Assert.Equal(1, player.MissionManager().FindOperation("ev1010").Mastery);
        Assert.False(player.MissionManager().FindOperation("ev1011").IsLocked());
    }

    [Fact]
    public void ALostBattleOffersAContinueForGemsAndOnExitTheLostScreenReplaysTheMission()
    {
        Player player = LaunchFirstMission();
        Defeat();
        Tap(Continue);
        RunUntil(PlayerToAct);
        Assert.Equal(25 - 5, player.CurrencyManager().HardMoney);
        Assert.Equal(2, Living(ArmyType.PLAYER).Count);

        Defeat();
        Tap(Exit);
        WaitFor("MissionLostFrame(Clone)");
        Assert.Equal(0, player.XP);
        Assert.Equal(0, player.MissionManager().FindOperation("ev1010").Mastery);

        Tap("MissionLostFrame(Clone)/_RightButtonAdapter/Container/OriginPrefab(Clone)/_Button");
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_MAIN && ScreenText.Find("0000_ev1010") != null);
        Assert.Equal(SceneContext.SceneContextId.MissionLauncher, SceneContextManager.CurrentContent.ContextId);
    }

    [Fact]
    public void TheEventsButtonFocusesTheSpecialWorldWhoseChapterOpensByItsCondition()
    {
        OpenWorlds();
        Tap("b_Events");
        RunUntil(() => SceneContextManager.CurrentContent is MissionWorldSelectSpecialContext);
        Assert.Equal(MissionType.Special, MissionSceneManager.Instance.worldBank.mFocusWorld.MissionType);

        Tap("SpecialChapterPrefab");
        WaitFor("0000_SP1_TRA_WEP");
        Assert.False(GameManager.Player.MissionManager().FindChapter("special_level02").IsLocked());
    }

    [Fact]
    public void BackPausesTheBattleAndItsExitLeavesForTheOperations()
    {
        LaunchFirstMission();
        // Paused, resumed, then paused again: each pause is a dialog of its own.
        for (int pause = 0; pause < 2; pause++)
        {
            Input.SetKeyDown(KeyCode.Escape);
            WaitFor("MissionPausedDialog");
            EngineLoop.RunSeconds(0.5f);
            Assert.True(BattleHelper.BattleEventManager.Paused);
            if (pause == 0)
            {
                Tap("MissionPausedDialog(Clone)/RightButtonWidget/Container/OriginPrefab(Clone)/_Button");
                RunUntil(() => !BattleHelper.BattleEventManager.Paused);
            }
        }

        Tap(Exit);
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_MAIN && ScreenText.Find("0000_ev1010") != null);
        Assert.Equal(0, GameManager.Player.MissionManager().FindOperation("ev1010").Mastery);
    }

    [Fact]
    public void TapsBeforeThePlayersTurnShowOneWaitDialogAndOnceItIsClosedBackPauses()
    {
        OpenWorlds();
        Tap("StandardChapterPrefab");
        Tap("easyButton");
        // The second off-turn tap gets the dialog that is up, not a second one.
        Tap("Viz_PLAYER_Card0");
        Tap("Viz_PLAYER_Card0");
        EngineLoop.RunSeconds(0.5f);
        Assert.Single(GameManager.DialogManager.DialogParent.GetComponentsInChildren<OvertapDialog>());

        Tap("OvertapDialog/ConstructedSingleButtonDialogWithImage(Clone)/SingleButtonWidget/Container/OriginPrefab(Clone)/_Button");
        RunUntil(PlayerToAct);
        Input.SetKeyDown(KeyCode.Escape);
        RunUntil(() => Showing<MissionPausedDialog>() != null);
    }

    [Fact]
    public void BackFromTheHelperChooserShowsTheOperationsAndEasyBringsItAgain()
    {
        // The advanced player, past the tutorial and with no message of the day.
        ToMain(30, new ConfigRobby(), true, ("MOTD_MINIMUM_LEVEL", 4));
        Tap("StandardChapterPrefab");
        Tap("0001_ev1011/easyButton");
        WaitFor("helperChoosePrefab");
        Input.SetKeyDown(KeyCode.Escape);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(SceneContext.SceneContextId.MissionLauncher, SceneContextManager.CurrentContent.ContextId);
        Assert.DoesNotContain("Choose a helper", ScreenText.Read());

        Tap("0001_ev1011/easyButton");
        WaitFor("helperChoosePrefab");
    }

    [Fact]
    public void AMissionIsRefusedWithoutEnergyOrWithAnInvalidSquad()
    {
        Player player = OpenWorlds();
        Tap("StandardChapterPrefab");
        player.EnergyManager().Modify(-19);
        Tap("easyButton");
        WaitFor("OutOfEnergyDialog");
        Assert.Equal(GameConstants.SCENE_MAIN, Application.loadedLevelName);
        Assert.Equal(1, player.EnergyManager().CurrentEnergy);

        // Closed, the dialog brings the operations back; an empty squad is refused before the energy is looked at.
        Tap(Exit);
        player.EnergyManager().Modify(19);
        player.SquadManager().GetMainSquad().Clear();
        Tap("easyButton");
        WaitFor("InvalidMissionSquadDialog");
        Assert.Equal(GameConstants.SCENE_MAIN, Application.loadedLevelName);
        Assert.Equal(20, player.EnergyManager().CurrentEnergy);
    }

    [Fact]
    public void AStrikeTakesTheAttackersAttackAndAGuardTakesItsShareOffUntilItsTurnsEnd()
    {
        LaunchFirstMission();
        GameObject ranger = Living(ArmyType.PLAYER)[0];
        GameObject medic = Living(ArmyType.PLAYER)[1];
        BasePower strike = CardUtils.FirstStandardPower(ranger);

        strike.ExecutePower(medic);
        Assert.Equal(45 - 12, medic.CurrentHP());

        // Guard shields its owner: 30% off each hit for two of its turns, as its fly text tells.
        BasePower guard = BattleFactory.CreatePower(medic, GameManager.DataManager.GetPower("guard"));
        guard.ExecutePower();
        EngineLoop.RunSeconds(1f);
        Assert.Contains(" Shield 30%\n", ScreenText.Read());
        strike.ExecutePower(medic);
        Assert.Equal(45 - 12 - 8, medic.CurrentHP());

        EffectSet effects = medic.GetComponent<EffectSet>();
        effects.CheckEffectDurations();
        Assert.True(effects.HasEffect(typeof(EffectReduceDamage)));
        effects.CheckEffectDurations();
        Assert.False(effects.HasEffect(typeof(EffectReduceDamage)));
    }

    [Fact]
    public void TheWeakestSelectorPicksTheLivingCardWithTheLeastHealth()
    {
        LaunchFirstMission();
        GameObject raider = Living(ArmyType.NPC)[0];
        List<GameObject> squad = Living(ArmyType.PLAYER);
        ITargetSelector weakest = TargetSelectorFactory.GetTargetSelector(TargetingAI.Weakest);
        Assert.Same(squad[0], weakest.SelectTarget(raider, squad));

        squad[0].GetComponent<Killable>().Damage(30);
        Assert.Same(squad[0], weakest.SelectTarget(raider, squad));
        squad[0].GetComponent<Killable>().Damage(10);
        Assert.Same(squad[1], weakest.SelectTarget(raider, squad));
    }

    [Fact]
    public void TurnsGoSlotBySlotBetweenTheSidesAndACardsEffectsCountDownAtTheEndOfItsOwnTurn()
    {
        LaunchFirstMission();
        List<GameObject> players = Living(ArmyType.PLAYER);
        List<GameObject> enemies = Living(ArmyType.NPC);
        Assert.Equal(new[] { players[0], enemies[0], players[1], enemies[1] }, BM.GetTurnManager().OrderEstimation(3));
        BaseEffect shield = new EffectReduceDamage(CardUtils.FirstStandardPower(players[0]), players[0]);
        shield.SetDuration(2);
        CardUtils.ExecuteEffectOn(players[0], shield);

        // The ranger's turn ends with its strike; the first raider answers, then the medic waits for an order.
        Assert.True(ScreenText.Tap(enemies[0].GetComponent<DollLink>().PaperDollInstance));
        RunUntil(() => BM.ActingCard == enemies[0]);
        RunUntil(PlayerToAct);
        Assert.Same(players[1], BM.ActingCard);
        Assert.Equal(1, shield.durationRemaining);
    }
}
