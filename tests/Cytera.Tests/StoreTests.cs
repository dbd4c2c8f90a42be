/*
 * StoreTests drive the store the way a player reaches it: each test calls OpenMain, which runs
 * StartupTests.ToMain on a fresh process and device, then taps objects found by ScreenText, runs
 * engine frames until a condition holds, and checks the player's currencies, inventory and HUD
 * labels. The StartupTests helpers are imported statically, and all state (engine, settings,
 * services, PlayerPrefs) is reset by each start, so no test depends on another. Steps must follow
 * the screen: each Tap waits for its object, and each RunUntil fails the test after its frame
 * limit.
 */
using System.Collections.Generic;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The store's jobs, from the main screen's HUD as the player reaches them: crates, gems, energy.</summary>
public class StoreTests
{
    /// <summary>
    /// Tap waits for this full path under the cloned buy prefab, so it must match the object
    /// actually shown.
    /// </summary>
    private const string Buy = "BuyButtonWidget/Container/OriginPrefab(Clone)/_Button";

    /// <summary>The game started on a device that answered the age gate, through the start screen to the main screen.</summary>
    private static Player OpenMain(int age = 30)
    {
        ToMain(age);
        // ToMain can return while the scene is still changing; the player is read only once the
        // HUD and the crates button exist.
        RunUntil(() => HudTop.Instance != null && ScreenText.Find("b_Crates") != null);
        return GameManager.Player;
    }

    [Fact]
    public void BuyingACrateTakesThePriceAndOpensItOnTheRolledRewards()
    {
        Player player = OpenMain();
        // Counts are taken first so the later checks read as deltas: one card and two parts from
        // the crate.
        int cards = player.InventoryManager().GetCurrentCardCount;
        int parts = player.InventoryManager().Parts().GetCurrentCount();

        Tap("b_Crates");
        Tap("00_PurchaseItemFrame");
        Tap(Buy);
        // The crate slides in and opens on its two rewards, a card and parts; then Done goes back to the store.
        Tap("_NextButtonAdapter/Container/OriginPrefab(Clone)/_Button");
        Assert.Contains("/left/nub/_RewardCardContainerLeft(Clone)/Rewnub_", ScreenText.Read());
        Assert.Contains("/right/nub/_RewardCardContainerRight(Clone)/Rewnub_Scrap", ScreenText.Read());
        // A tapped reward shows in detail.
        Assert.True(ScreenText.Tap(ScreenText.Find("_RewardCardContainerLeft(Clone)").transform.GetChild(0).gameObject));
        RunUntil(() => ScreenText.Find("HighlightedReward").GetComponentInChildren<DetailCardController>() != null);
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == SceneContext.SceneContextId.Shop);

        // Credits are checked as an absolute balance, so this figure depends on a new device's
        // starting money and the crate's price.
        Assert.Equal(400, player.CurrencyManager().SoftMoney);
        Assert.Equal(cards + 1, player.InventoryManager().GetCurrentCardCount);
        Assert.Equal(parts + 2, player.InventoryManager().Parts().GetCurrentCount());
        Assert.Equal("400", HudTop.Instance.creditsLabel.text);
    }

    [Fact]
    public void TheCratesButtonSwitchesFromTheGemStoreAndBackLeavesTheStoreBehind()
    {
        OpenMain();
        Tap("Gems");
        WaitFor("00_PurchaseItemFrame(Clone)");
        Tap("b_Crates");
        // With the gem store open, the Crates button swaps the item list; the wait ends when the
        // first frame reads as the crate at 100.
        RunUntil(() => ScreenText.Read().Contains("00_PurchaseItemFrame(Clone): 100 | Supply Crate"));

        Input.SetKeyDown(KeyCode.Escape);
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == SceneContext.SceneContextId.WorldChooser);
        // The extra second lets the store's closing finish before its prefab is checked as gone.
        EngineLoop.RunSeconds(1f);
        Assert.Null(ScreenText.Find("storefrontPrefab(Clone)"));
    }

    [Fact]
    public void WithOffersOnTheStoreLeadsWithTheOfferTileBeforeTheItems()
    {
        // The setting goes in as the start's --set would give it, which is why ToMain is called
        // instead of OpenMain.
        ToMain(30, null, true, ("TAPJOY", true));
        RunUntil(() => ScreenText.Find("b_Crates") != null);
        Tap("b_Crates");
        WaitFor("00_PurchaseItemTapjoyFrame(Clone)");
        Assert.Contains("/00_PurchaseItemTapjoyFrame(Clone): Free", ScreenText.Read());
        Assert.NotNull(ScreenText.Find("01_PurchaseItemFrame(Clone)"));
    }

    [Fact]
    public void BuyingWithoutEnoughOpensTheOutOfMoneyDialogAndClosingItLetsThePlayerTryAgain()
    {
        Player player = OpenMain();
        // Removing 20 gems leaves too few for item 01, so each Buy fails; two rounds check that
        // closing the dialog leaves Buy usable again.
        player.CurrencyManager().ModifyCurrency(CurrencyType.HardMoney, -20);
        Tap("b_Crates");
        Tap("01_PurchaseItemFrame");

        for (int attempt = 0; attempt < 2; attempt++)
        {
            Tap(Buy);
            // It offers the gems that cover the shortfall.
            RunUntil(() => Showing<OutOfHardMoneyDialog>() != null && ScreenText.Read().Contains("Buy 50 gems for 0.99?"));
            Tap("CloseButtonAdapter/Container/OriginPrefab(Clone)");
            RunUntil(() => Showing<OutOfHardMoneyDialog>() == null);
        }
        // The balance after the two failed buys shows that neither charged anything.
        Assert.Equal(5, player.CurrencyManager().HardMoney);
    }

    [Fact]
    public void EachShortfallOpensItsOwnDialogWhichCallsBackOnceCleared()
    {
        Player player = OpenMain();
        int cleared = 0;

        // With the flag true, a failed check opens its shortfall dialog and keeps the callback;
        // the four checks should run the callbacks three times in all.
        Assert.False(player.CurrencyManager().CheckCurrency(CurrencyType.SoftMoney, -501, true, () => cleared++));
        Tap("OK");
        Assert.False(player.CurrencyManager().CheckCurrency(CurrencyType.PvpMoney, -1, true, () => cleared++));
        RunUntil(() => Showing<OutOfPVPMoneyDialog>() != null);
        Tap("OK");
        Assert.False(player.EnergyManager().CheckEnergy(-21, true, () => cleared++));
        Tap("Wait");
        Assert.True(player.CurrencyManager().CheckCurrency(CurrencyType.SoftMoney, -500, true, () => cleared++));

        EngineLoop.RunSeconds(1f);
        Assert.Equal(3, cleared);
        Assert.False(GameManager.DialogManager.IsDialogShowing());
    }

    [Fact]
    public void AnInAppPurchaseEndsUnpaidAndOnlyTheBillingsOwnAnswerCreditsTheGems()
    {
        // Age 10 puts the device behind the purchase gate, which the native dialog's "1" answer
        // opens.
        Player player = OpenMain(10);
        Tap("Gems");
        WaitFor("00_PurchaseItemFrame");
        // A child's device asks the purchase disclaimer first; the device's dialog answers yes.
        Assert.True(GameManager.AgeGateManager.IsIapGateAllowed());
        ((PlatformService)ServiceLocator.GetService<IPlatformService>()).NativeDialogCallback("1");
        Assert.False(GameManager.AgeGateManager.IsIapGateAllowed());

        Tap("00_PurchaseItemFrame");
        Tap(Buy);
        // Without a product list from the billing, Buy only shows NoInAppShopDialog and the gems
        // stay at 25.
        RunUntil(() => Showing<NoInAppShopDialog>() != null);
        Assert.Equal(25, player.CurrencyManager().HardMoney);

        // The billing pays: it lists the product, then reports the purchase.
        InAppShopService shop = (InAppShopService)ServiceLocator.GetService<IInAppShopService>();
        shop.productListReceivedEvent(new List<InAppProduct> { new InAppProduct { productIdentifier = "gems_small", formattedPrice = "$0.99" } });
        shop.purchaseSuccessful(new InAppTransaction("gems_small", "order-1", "receipt", 1));
        // The rise from 25 to 80 comes only from the billing's purchase callback.
        Assert.Equal(80, player.CurrencyManager().HardMoney);
        RunUntil(() => HudTop.Instance.gemsLabel.text == "80");
    }

    [Fact]
    public void EnergySpentOnAMissionComesBackOverGameTimeOrByARefill()
    {
        Player player = OpenMain();
        GameManager.TransactionManager.QueueTransaction(new MissionStartTransaction(player.MissionManager().FindOperation("ev1010")));
        // Starting the mission takes energy from the full 20.
        Assert.Equal(18, player.EnergyManager().CurrentEnergy);

        // One energy comes back each recharge period (300 s).
        EngineLoop.RunSeconds(301f);
        // 301 s is just past one 300 s period, so exactly one energy returns.
        Assert.Equal(19, player.EnergyManager().CurrentEnergy);
        Assert.Equal("19/20", HudTop.Instance.energyLabel.text);

        // The rest is bought with gems from the energy button.
        Tap("Energy");
        Tap("Refill");
        RunUntil(() => Showing<OutOfEnergyDialog>() == null);
        Assert.Equal(20, player.EnergyManager().CurrentEnergy);
        Assert.Equal(15, player.CurrencyManager().HardMoney);

        // A full tank stays full.
        EngineLoop.RunSeconds(301f);
        // At the 20 cap another period adds nothing.
        Assert.Equal(20, player.EnergyManager().CurrentEnergy);
    }
}
