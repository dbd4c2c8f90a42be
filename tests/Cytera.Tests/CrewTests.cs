using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The crew's jobs, from the main screen's crew button as the player reaches them: the squad, training, evolving,
/// selling, space, and the card and part detail. ConfigLocal's player has two cards, both in the squad; ConfigRobby's
/// has five (a maxed ranger, a second ranger in the reserves) and eight parts.
/// </summary>
public class CrewTests
{
    /// <summary>
    /// Paths of the card detail's train and sell buttons, reached after a card is opened with
    /// Click.
    /// </summary>
    private const string Train = "_TrainButtonWidgetAdapter/Container/OriginPrefab(Clone)/_Button";
    private const string Sell = "_SellButtonWidgetAdapter/Container/OriginPrefab(Clone)/_Button";

    /// <summary>The game started on a device that answered the age gate, through the start screen to the crew.</summary>
    private static Player OpenCrew(IConfigFile preset = null, bool newDevice = true)
    {
        // With newDevice false, the PlayerPrefs saved by the earlier run stay, which the restart
        // test depends on.
        ToMain(30, preset, newDevice);
        Click("b_Crew");
        return GameManager.Player;
    }

    /// <summary>A tap, then a second for the screen to follow.</summary>
    private static void Click(string name)
    {
        Tap(name);
        EngineLoop.RunSeconds(1f);
    }

    private static void Drag(string from, string to)
    {
        // Find gives null when no object has the name, so a missing source or target, or a refused
        // drag, fails the test here.
        Assert.True(UICamera.Drag(ScreenText.Find(from), ScreenText.Find(to)));
        EngineLoop.RunSeconds(1f);
    }

    /// <summary>The sell button, then the sold caption's moment, back to the screen the item was sold from.</summary>
    private static void Sold(SceneContext.SceneContextId back)
    {
        Click("SellItemButtonWidget/Container/OriginPrefab(Clone)/_Button");
        // The caption that follows the sale stays up for a while; the extra second lets it pass
        // before the next tap.
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == back);
        EngineLoop.RunSeconds(1f);
    }

    private static int[] Squad(Player player)
    {
        // The range slice keeps only the first four entries, e.g. {-1, 1, -1, -1} when card 0 has
        // left the first slot.
        return player.SquadManager().GetMainSquad().GetSlotData()[..4];
    }

    [Fact]
    public void DraggingCardsOutOfTheSquadAndBackIsSavedAndKeptAfterARestart()
    {
        Player player = OpenCrew();
        Drag("00000000_crewCard", "reservesDragSource");
        // Card 0 leaves the first slot, and the slot stays empty rather than being filled from the
        // right.
        Assert.Equal(new[] { -1, 1, -1, -1 }, Squad(player));
        Drag("00000000_reserve/crewCard", "00000002");
        // Dropped on the third slot, the reserve card takes that slot: {-1, 1, 0, -1}.
        Assert.Equal(new[] { -1, 1, 0, -1 }, Squad(player));

        // Leaving the crew packs the squad; the saved squad comes back on the next start.
        Input.SetKeyDown(KeyCode.Escape);
        EngineLoop.RunSeconds(1f);
        player = OpenCrew(null, false);
        // After the restart the saved squad comes back packed, with gaps closed and order kept:
        // {1, 0, -1, -1}.
        Assert.Equal(new[] { 1, 0, -1, -1 }, Squad(player));
        Assert.Equal("12", ScreenText.Find("00000001_crewCard").GetComponent<PortraitCardController>().AttackLabel.text);
    }

    [Fact]
    public void ASecondCopyOfAUniqueCardIsRefusedInTheSquad()
    {
        Player player = OpenCrew(new ConfigRobby());
        Drag("00000000_reserve/crewCard", "00000003");
        // The refused drop leaves the squad as it was, and the refusal shows up only as the
        // message awaited below.
        Assert.Equal(new[] { 0, 1, 2, -1 }, Squad(player));
        RunUntil(() => ScreenText.Read().Contains("Ranger is already in your crew."));
    }

    [Fact]
    public void TrainingWithTwoScrapsUsesThemUpForXPAndALevel()
    {
        Player player = OpenCrew(new ConfigRobby());
        PlayerCardInstance medic = player.InventoryManager().GetCardById(1);
        Click("00000001_crewCard");
        Click(Train);

        // With nothing selected the train button does nothing.
        Click("LevelUpButtonAdapter/Container/OriginPrefab(Clone)/_Button");
        // The medic's XP is still its starting 60.
        Assert.Equal(60, medic.XP);

        Click("2_part_Scrap");
        Click("3_part_Scrap");
        // The preview shows level 3 going to 4, with a markup tag before the new level.
        Assert.Equal("3 -> [00FF00]4", CrewSceneManager.Instance.TrainingFrame.trainingLevelAmounts.text);
        Click("LevelUpButtonAdapter/Container/OriginPrefab(Clone)/_Button");
        // Worked numbers: the two scraps add 38 XP (60 to 98) and lift the level to 4, and the
        // training costs 150 credits (5000 to 4850).
        Assert.Equal(new[] { 98, 4, 4850 }, new[] { medic.XP, medic.Level, player.CurrencyManager().SoftMoney });
        // Two scraps are used up, leaving four.
        Assert.Equal(4, player.InventoryManager().Parts().Get("part_scrap").GetQuantity());
        Assert.Equal("4", CrewSceneManager.Instance.TrainingFrame.trainCardLevel.text);
    }

    [Fact]
    public void APartHeldInTrainingShowsItsDetailAndIsNotChosen()
    {
        OpenCrew(new ConfigRobby());
        Click("00000001_crewCard");
        Click(Train);
        // Held for a second, the part opens its detail instead of being selected for training.
        Assert.True(UICamera.Hold(ScreenText.Find("2_part_Scrap"), () => EngineLoop.RunSeconds(1f)));
        EngineLoop.RunSeconds(1f);

        Assert.Equal("Scrap", ScreenText.Find("detailCardFrame").GetComponentInChildren<PartsDetailController>().model.GetName());
        // An XP amount of 0 shows that the held part was not chosen.
        Assert.Equal("0", CrewSceneManager.Instance.TrainingFrame.trainingXPAmounts.text);
    }

    [Fact]
    public void EvolvingTheMaxedRangerUsesItsCoresAndCreditsForTheNextTier()
    {
        Player player = OpenCrew(new ConfigRobby());
        Click("00000000_crewCard");
        Click(Train);
        Click("_EvolveButton/Container/OriginPrefab(Clone)/_Button");
        Click("EvolveButtonWidget/Container/OriginPrefab(Clone)/_Button");
        // Once promoted, only continue is left.
        Assert.Null(ScreenText.Find("CancelButtonWidget/Container/OriginPrefab(Clone)/_Button"));
        Click("ContinueButtonWidget/Container/OriginPrefab(Clone)/_Button");

        PlayerCardInstance ranger = player.InventoryManager().GetCardById(0);
        Assert.Equal("ranger_t2", ranger.GetPrototypeId());
        // Evolving uses both cores (2 to 0) and 80 credits (5000 to 4920).
        Assert.Equal(new[] { 0, 4920 }, new[] { player.InventoryManager().Parts().Get("part_core").GetQuantity(), player.CurrencyManager().SoftMoney });
        Assert.Equal(SceneContext.SceneContextId.CrewSingleCard, SceneContextManager.CurrentContent.ContextId);
    }

    [Fact]
    public void EvolvingWithoutTheCreditsIsRefused()
    {
        Player player = OpenCrew(new ConfigRobby());
        // 5000 less 5000 leaves no credits for the evolve cost.
        player.CurrencyManager().ModifyCurrency(CurrencyType.SoftMoney, -5000);
        Click("00000000_crewCard");
        Click(Train);
        Click("_EvolveButton/Container/OriginPrefab(Clone)/_Button");
        Click("EvolveButtonWidget/Container/OriginPrefab(Clone)/_Button");

        Assert.NotNull(Showing<OutOfSoftMoneyDialog>());
        Assert.Equal("han01", player.InventoryManager().GetCardById(0).GetPrototypeId());
        Assert.Equal(2, player.InventoryManager().Parts().Get("part_core").GetQuantity());
    }

    [Fact]
    public void SellingACardCreditsItsPriceButTheLastOfASoulboundCardIsKept()
    {
        Player player = OpenCrew();
        Click("00000001_crewCard");
        Click(Sell);
        Sold(SceneContext.SceneContextId.Crew);
        // Worked numbers: the medic sells for 20 credits (500 to 520), and the card count drops
        // from 2 to 1.
        Assert.Equal(new[] { 520, 1 }, new[] { player.CurrencyManager().SoftMoney, player.InventoryManager().GetCurrentCardCount });
        Assert.Equal(new[] { 0, -1, -1, -1 }, Squad(player));
        // The label reads the card count over the card limit.
        Assert.Equal("1/30", CrewSceneManager.Instance.CrewFrame.totalCrewLabel.text);

        Click("00000000_crewCard");
        Click(Sell);
        // Card 0 is the last of a soulbound card, so selling it shows the warning and the
        // single-card screen stays.
        Assert.NotNull(Showing<SoulboundWarningDialog>());
        Assert.Equal(SceneContext.SceneContextId.CrewSingleCard, SceneContextManager.CurrentContent.ContextId);
    }

    [Fact]
    public void BuyingCardSpaceRaisesTheLimitUntilItsCap()
    {
        Player player = OpenCrew();
        Click("AddCardsButton/Container/OriginPrefab(Clone)/_Button");
        Click("Buy");
        // One purchase adds 5 spaces (30 to 35) for 10 gems (25 to 15).
        Assert.Equal(new[] { 35, 15 }, new[] { player.InventoryManager().SoftCardLimit, player.CurrencyManager().HardMoney });
        Assert.Equal("2/35", CrewSceneManager.Instance.CrewFrame.totalCrewLabel.text);

        // After ModifyMaxCards(65) the cap is reached, so the button opens the maxed-out dialog
        // instead of the buy dialog.
        player.InventoryManager().ModifyMaxCards(65);
        Click("AddCardsButton/Container/OriginPrefab(Clone)/_Button");
        Assert.Null(Showing<BuySpaceDialog>());
        Assert.NotNull(Showing<SpaceMaxedOutDialog>());
    }

    [Fact]
    public void APartFromThePartsListOpensInDetailAndSells()
    {
        Player player = OpenCrew(new ConfigRobby());
        Click("ShowPartsButton/Container/OriginPrefab(Clone)/_Button");
        Click("00000000_partsRow/partsControllerA");
        Assert.Equal("part_core", CrewSceneManager.Instance.PartDetailFrame.PartSet.GetPrototypeId());
        Click("buttonAHandler");
        Sold(SceneContext.SceneContextId.CrewParts);

        // One core is sold for 20 credits: cores go from 2 to 1 and credits from 5000 to 5020.
        Assert.Equal(new[] { 1, 5020 }, new[] { player.InventoryManager().Parts().Get("part_core").GetQuantity(), player.CurrencyManager().SoftMoney });
    }
}
