/*
 * Turns game happenings into analytics payloads and hands them to whatever IAnalyticsService the
 * ServiceLocator holds. Init registers that service when configured and subscribes four
 * GameManager events, whose handlers call the public Log methods. Most Log methods return at once
 * unless the ANALYTICS config flag is set, then build a string-keyed dictionary. Game actions
 * start from PrepareBaseInfo and go through LogGameAction, which may also send a flattened copy to
 * the server log. Other events go through LogEvent only. A few paths also write values to
 * PlayerPrefs.
 */
using System;
using Cytera.Core;
using UnityEngine;
using System.Collections.Generic;

public static class GameAnalytics
{
    #region constants
    /// <summary>
    /// Set to true before any registration work starts, so a second Init returns early even if the
    /// first one threw partway through.
    /// </summary>
    private static bool mInicialised = false;

    #region analytic event keys
    /// <summary>
    /// Dictionary keys shared by the event payloads; note that ANL_KEY_QUANTITY is sent as
    /// item_count.
    /// </summary>
    private static string ANL_KEY_PLAYER_ID = "player_id";
    private static string ANL_KEY_CONTEXT = "context";
    private static string ANL_KEY_ACTION = "action";
    private static string ANL_KEY_TYPE = "type";
    private static string ANL_KEY_SUBTYPE = "subtype";
    private static string ANL_KEY_MESSAGE = "message";
    private static string ANL_KEY_LEVEL = "level";
    private static string ANL_KEY_LOCATION = "location";
    private static string ANL_KEY_LOCALE = "locale";
    private static string ANL_KEY_PAGE_URL = "page_url";
    private static string ANL_KEY_NUMBER_PLAYERS = "number_players";
    private static string ANL_KEY_USER_ID = "user_id";
    private static string ANL_KEY_USER_ID_DOMAIN = "user_id_domain";
    private static string ANL_KEY_SOFT_CURRENCY = "soft_currency";
    private static string ANL_KEY_HARD_CURRENCY = "hard_currency";
    private static string ANL_KEY_SCORE = "score";
    private static string ANL_KEY_CURRENCY = "currency";
    private static string ANL_KEY_AMOUNT = "amount";
    private static string ANL_KEY_AMOUNT_PAID = "amount_paid";
    private static string ANL_KEY_GOLD = "gold";
    private static string ANL_KEY_SILVER = "silver";
    private static string ANL_KEY_GEMS = "gems";
    private static string ANL_KEY_ITEM = "item";
    private static string ANL_KEY_ITEM_ID = "item_id";
    private static string ANL_KEY_BALANCE = "balance";
    private static string ANL_KEY_QUANTITY = "item_count";
    private static string ANL_KEY_TEST = "test";
    private static string ANL_KEY_VARIANT = "variant";
    private static string ANL_KEY_CONTROL = "control";
    private static string ANL_KEY_PLACEMENT = "placement";
    private static string ANL_KEY_CREATIVE = "creative";
    #endregion

    #region analytic event names
    /// <summary>
    /// Event names handed to LogEventWithContext through LogEvent; game-action payloads carry no
    /// such name and go through LogGameAction instead.
    /// </summary>
    private static string METHOD_VALUE_PAGE_VIEW = "page_view";
    private static string METHOD_VALUE_PLAYER_INFO = "player_info";
    private static string METHOD_VALUE_USER_INFO = "user_info";
    private static string METHOD_VALUE_PAYMENT_ACTION = "payment_action";
    private static string METHOD_VALUE_IN_APP_CURRENCY_ACTION = "in_app_currency_action";
    private static string METHOD_VALUE_TEST_IMPRESSION = "test_impression";
    private static string METHOD_VALUE_AD_ACTION = "ad_action";
    #endregion

    #region mission actions
    /// <summary>
    /// Action values for LogMissionEvent and LogPVPEvent; within this class only LEVEL_UP and WIN
    /// are used.
    /// </summary>
    public static string MISSION_ACTION_UNLOCK = "unlock";
    public static string MISSION_ACTION_START = "start";
    public static string MISSION_ACTION_COMPLETE = "complete";
    public static string MISSION_ACTION_FAIL = "fail";
    public static string MISSION_ACTION_REPLAY = "replay";
    public static string MISSION_ACTION_CONTINUE = "continue";
    public static string MISSION_ACTION_LEVEL_UP = "level_up";
    public static string MISSION_ACTION_WIN = "win";
    public static string MISSION_ACTION_LOSE = "lose";
    public static string MISSION_ACTION_WIN_PARTIAL = "win_partial";
    #endregion

    #region card actions
    /// <summary>
    /// Action values for LogCardEvent; HandleCardLevelUp uses LEVEL_UP.
    /// </summary>
    public static string CARD_ACTION_ADD = "add";
    public static string CARD_ACTION_REMOVE = "remove";
    public static string CARD_ACTION_TRAIN = "train";
    public static string CARD_ACTION_LEVEL_UP = "level_up";
    public static string CARD_ACTION_PROMOTE = "promote";
    public static string CARD_ACTION_KILLED = "killed";
    public static string CARD_ACTION_USED_MISSION = "used_mission";
    public static string CARD_ACTION_USED_PVP = "used_pvp";
    public static string CARD_ACTION_USED_SPECIAL_MISSION = "used_sp";
    #endregion

    #region page names
    public static string PAGE_START_GAME = "start_game";
    public static string PAGE_SPLASH = "splash";
    public static string PAGE_WORLD_SELECTION = "world_selection";
    public static string PAGE_MISSION_SELECTION = "mission_selection";
    public static string PAGE_MISSION_EVENT_SELECTION = "mission_event_selection";
    #endregion

    #region game currencies
    /// <summary>
    /// Currency labels chosen by LogOutOf and LogInAppCurrencyAction; CURRENCY_GEMS is also the
    /// fixed type of a payment event.
    /// </summary>
    public static string CURRENCY_GEMS = "gems";
    public static string CURRENCY_CREDITS = "credits";
    public static string CURRENCY_PVP_MONEY = "trophies";
    #endregion

    #region item types
    /// <summary>
    /// LogMoneyAction picks one of these from the product identifier.
    /// </summary>
    private static string SHOP_ITEM_TYPE_CONSUMABLE = "consumable";
    private static string SHOP_ITEM_TYPE_DURABLE = "durable";
    #endregion
    #endregion

    /// <summary>
    /// Calling this again does nothing, so the event listeners are never added twice. This class
    /// registers the analytics service only when "ELVOFEN_ANALYTICS_SERVICE" is true.
    /// </summary>
    public static void Init()
    {
        if (!mInicialised)
        {
            GameLog.Log("Init analytics", "INTEGRATION");
            mInicialised = true;

            if (Configure.GetBool("ELVOFEN_ANALYTICS_SERVICE", false))
            {
                ELVOFENAnalyticsService analyticsService = new ELVOFENAnalyticsService();
                ServiceLocator.Register<IAnalyticsService>(analyticsService);
            }

            // Listeners are added whether or not the service above was registered; the ANALYTICS
            // flag is checked later, inside each Log method.
            RegisterEventListeners();
        }
    }

    #region event listeners
    private static void RegisterEventListeners()
    {
        GameManager.AddListener<LevelUpEvent>(HandlePlayerLevelUp, EventManager.Priority.DEFAULT);
        GameManager.AddListener<CardLevelUpEvent>(HandleCardLevelUp, EventManager.Priority.DEFAULT);
        GameManager.AddListener<EnergyRequiredEvent>(HandleEnergyRequired, EventManager.Priority.DEFAULT);
        GameManager.AddListener<CurrencyRequiredEvent>(HandleCurrencyRequired, EventManager.Priority.DEFAULT);
    }

    public static bool HandlePlayerLevelUp(LevelUpEvent evt)
    {
        // Player info is logged before the mission event, so each level-up produces two analytics
        // records.
        LogPlayerInfo();

        // Defaults used when no mission is running: difficulty 1 and mission id "unknown".
        int difficulty = 1;
        string missionId = "unknown";

        if (GameManager.Player.MissionManager().CurrentMission != null)
        {
            missionId = GameManager.Player.MissionManager().CurrentMission.Id;
            difficulty = GameManager.Player.MissionManager().CurrentMission.GetDifficultySelected();
            PlayerPrefs.SetString("BURSTLY_PREGAME_INFO_MISSION_ID", missionId);
        }

        // Save runs even when no mission id was written, flushing any other pending PlayerPrefs
        // changes.
        PlayerPrefs.Save();

        LogMissionEvent(MISSION_ACTION_LEVEL_UP, missionId, difficulty);

        return false;
    }

    public static bool HandleCardLevelUp(CardLevelUpEvent evt)
    {
        // LogCardEvent sends with logToServer false, so card level-ups never reach the server log.
        LogCardEvent(CARD_ACTION_LEVEL_UP, evt.CardInstance.GetPrototypeId(), evt.CardInstance.GetTier().id);

        return false;
    }

    public static bool HandleEnergyRequired(EnergyRequiredEvent evt)
    {
        // RealMoney matches none of LogOutOf's branches and falls to the else case, so this is
        // recorded as out_of_energy.
        LogOutOf(CurrencyType.RealMoney, string.Empty);

        return false;
    }

    public static bool HandleCurrencyRequired(CurrencyRequiredEvent evt)
    {
        LogOutOf(evt.CurrencyType, evt.ItemKey);

        return false;
    }
    #endregion

    #region analytics requests
    public static void LogOutOf(CurrencyType currencyType, string itemName)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // Every value is later turned into a string with ToString in LogToServer, so a null item
        // name is replaced before it is stored.
        if (itemName == null)
        {
            itemName = string.Empty;
        }

        string currency = CURRENCY_GEMS;

        // Mapping: HardMoney gives gems, SoftMoney gives credits, PvpMoney gives trophies, and
        // anything else gives energy. For example, SoftMoney yields context "credits" and action
        // "out_of_credits".
        if (currencyType == CurrencyType.HardMoney)
        {
            currency = CURRENCY_GEMS;
        }
        else if (currencyType == CurrencyType.SoftMoney)
        {
            currency = CURRENCY_CREDITS;
        }
        else if (currencyType == CurrencyType.PvpMoney)
        {
            currency = CURRENCY_PVP_MONEY;
        }
        else
        {
            currency = "energy";
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = currency;
        gameActionEvent[ANL_KEY_ACTION] = "out_of_" + currency;
        gameActionEvent[ANL_KEY_TYPE] = itemName;
        gameActionEvent[ANL_KEY_MESSAGE] = string.Empty;

        LogGameAction(gameActionEvent);
    }

    public static void LogOutOfHardMoneyWithConfirm()
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        // Context "game" and type "convert" set this apart from LogOutOf with HardMoney, which
        // uses context "gems".
        gameActionEvent[ANL_KEY_CONTEXT] = "game";
        gameActionEvent[ANL_KEY_ACTION] = "out_of_gems";
        gameActionEvent[ANL_KEY_TYPE] = "convert";
        gameActionEvent[ANL_KEY_MESSAGE] = string.Empty;

        LogGameAction(gameActionEvent);
    }

    public static void LogMissionEvent(string action, string missionId, int difficulty)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "mission";
        gameActionEvent[ANL_KEY_ACTION] = action;
        gameActionEvent[ANL_KEY_TYPE] = missionId;
        // Difficulty is stored as text, for example "2".
        gameActionEvent[ANL_KEY_MESSAGE] = difficulty.ToString();

        LogGameAction(gameActionEvent);
    }

    public static void LogPageViewEvent(string pageName)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // Built without PrepareBaseInfo, so it has no level or number_players key, and it goes
        // through LogEvent, so it never reaches the server log.
        Dictionary<string, object> pageView = new Dictionary<string, object>();
        pageView.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        pageView.Add(ANL_KEY_LOCATION, pageName);
        pageView.Add(ANL_KEY_PAGE_URL, string.Empty);
        pageView.Add(ANL_KEY_MESSAGE, string.Empty);

        LogEvent(METHOD_VALUE_PAGE_VIEW, pageView);
    }

    public static void LogTapJoyClicked(string storeType)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "game";
        gameActionEvent[ANL_KEY_ACTION] = "tapjoy";
        gameActionEvent[ANL_KEY_TYPE] = "clicked";
        gameActionEvent[ANL_KEY_MESSAGE] = storeType;

        LogGameAction(gameActionEvent);
    }

    public static void LogPVPEvent(string action, string arenaId, bool revenge, bool sendElo = true)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // For example, action "win" with revenge true is logged as "revenge_win".
        if (revenge)
        {
            action = "revenge_" + action;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "arena";
        gameActionEvent[ANL_KEY_ACTION] = action;
        gameActionEvent[ANL_KEY_TYPE] = arenaId;

        // When sendElo is false, the message key is left out of the payload entirely rather than
        // set to empty.
        if (sendElo)
        {
            // ELO is read at log time, so the value reflects any rating change already applied
            // before this call.
            gameActionEvent[ANL_KEY_MESSAGE] = GameManager.Player.PVPManager().ELO.ToString();
        }

        LogGameAction(gameActionEvent);
    }

    public static void LogPVPWinBattle(int battleIndex)
    {
        // The achievement counter depends on the GAME_CENTER flag, not ANALYTICS, so it still
        // advances when analytics is off.
        UnlockPVPBattleAchievement();
        // Produces an action such as "win_3" for battleIndex 3, with an empty arena id and no
        // revenge prefix.
        LogPVPEvent(MISSION_ACTION_WIN + "_" + battleIndex, string.Empty, false);
    }

    public static void UnlockPVPBattleAchievement()
    {
        if (!Configure.GetBool("GAME_CENTER", false))
            return;

        // A missing key starts the count at 0.
        int pvpWins = 0;
        if (PlayerPrefs.HasKey("PLAYER_SETTINGS_PVP_W"))
            pvpWins = PlayerPrefs.GetInt("PLAYER_SETTINGS_PVP_W");

        GameLog.Log("UnlockPVPBattleAchievement:" + pvpWins, "INTEGRATION");

        // The count is incremented and saved before the checks, so the 25th win (stored 24, now
        // 25) unlocks the first achievement. Only exact equality triggers an unlock, so each
        // threshold fires once as the count passes it.
        pvpWins++;
        PlayerPrefs.SetInt("PLAYER_SETTINGS_PVP_W", pvpWins);
        PlayerPrefs.Save();

        if (pvpWins == 25)
            ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_PVP1"));
        else if (pvpWins == 100)
            ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_PVP2"));
        else if (pvpWins == 200)
            ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_PVP3"));
    }

    public static void LogPlayerInfo()
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // The Facebook id is preferred with domain "fb"; if it is empty, the Game Center id is
        // tried, and its own domain replaces "fb" only when that id is non-empty.
        string userId = ServiceLocator.GetService<IFacebookService>(false).GetId();
        string userDomain = "fb";

        if (string.IsNullOrEmpty(userId))
        {
            userId = ServiceLocator.GetService<IGameCenterService>(false).GetUserId();

            if (!string.IsNullOrEmpty(userId))
            {
                userDomain = ServiceLocator.GetService<IGameCenterService>(false).GetUserDomain();
            }
        }

        ServiceLocator.GetService<IFacebookService>(false);

        Dictionary<string, object> gameEvent = new Dictionary<string, object>();
        gameEvent.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        gameEvent.Add(ANL_KEY_LEVEL, GameManager.Player.Level);
        gameEvent.Add(ANL_KEY_USER_ID, userId);
        gameEvent.Add(ANL_KEY_USER_ID_DOMAIN, userDomain);
        // Currencies are sent as nested dictionaries: gold and silver from GetSoftCurrency, gems
        // from GetHardCurrency.
        gameEvent.Add(ANL_KEY_SOFT_CURRENCY, GetSoftCurrency());
        gameEvent.Add(ANL_KEY_HARD_CURRENCY, GetHardCurrency());
        // The score key carries NetworkUtils.Instance.WorldVersion.
        gameEvent.Add(ANL_KEY_SCORE, NetworkUtils.Instance.WorldVersion);

        LogEvent(METHOD_VALUE_PLAYER_INFO, gameEvent);
    }

    public static void LogUserInfo(string domain, string userId)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameEvent = new Dictionary<string, object>();
        gameEvent.Add(ANL_KEY_USER_ID, userId);
        gameEvent.Add(ANL_KEY_USER_ID_DOMAIN, domain);

        LogEvent(METHOD_VALUE_USER_INFO, gameEvent);
    }

    public static void LogCardEvent(string action, string cardId, string tier)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "card";
        gameActionEvent[ANL_KEY_ACTION] = action;
        gameActionEvent[ANL_KEY_TYPE] = cardId;
        gameActionEvent[ANL_KEY_MESSAGE] = tier;

        LogGameAction(gameActionEvent, false);
    }

    public static void LogInAppCurrencyAction(CurrencyType currencyType, int amount, string transactionType, string itemId, string buyType, string storeType)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // Quantity is always 1, whatever the amount.
        Dictionary<string, object> item = new Dictionary<string, object> { { ANL_KEY_ITEM_ID, itemId }, { ANL_KEY_QUANTITY, 1 } };

        // For a currency type other than the three handled below, currency stays gems and balance
        // stays 0.
        int balance = 0;
        string currency = CURRENCY_GEMS;

        if (currencyType == CurrencyType.HardMoney)
        {
            currency = CURRENCY_GEMS;
            balance = GameManager.Player.CurrencyManager().HardMoney;
        }
        else if (currencyType == CurrencyType.SoftMoney)
        {
            currency = CURRENCY_CREDITS;
            balance = GameManager.Player.CurrencyManager().SoftMoney;
        }
        else if (currencyType == CurrencyType.PvpMoney)
        {
            currency = CURRENCY_PVP_MONEY;
            balance = GameManager.Player.CurrencyManager().PvpMoney;
        }

        Dictionary<string, object> inAppCurrencyAction = new Dictionary<string, object>();
        inAppCurrencyAction.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        inAppCurrencyAction.Add(ANL_KEY_CURRENCY, currency);
        inAppCurrencyAction.Add(ANL_KEY_AMOUNT, amount);
        // Argument-to-key mapping: buyType goes to type, transactionType to subtype, and storeType
        // to context.
        inAppCurrencyAction.Add(ANL_KEY_TYPE, buyType);
        inAppCurrencyAction.Add(ANL_KEY_ITEM, item);
        inAppCurrencyAction.Add(ANL_KEY_SUBTYPE, transactionType);
        inAppCurrencyAction.Add(ANL_KEY_CONTEXT, storeType);
        inAppCurrencyAction.Add(ANL_KEY_BALANCE, balance);
        inAppCurrencyAction.Add(ANL_KEY_LEVEL, GameManager.Player.Level);

        LogEvent(METHOD_VALUE_IN_APP_CURRENCY_ACTION, inAppCurrencyAction);
    }

    public static void LogMoneyAction(InAppProduct product)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        string itemType = SHOP_ITEM_TYPE_CONSUMABLE;

        // A case-sensitive substring test: any identifier containing "dur" counts as durable, and
        // all others count as consumable.
        if (product.productIdentifier.Contains("dur"))
        {
            itemType = SHOP_ITEM_TYPE_DURABLE;
        }

        Dictionary<string, object> item = new Dictionary<string, object> { { ANL_KEY_ITEM_ID, product.productIdentifier }, { ANL_KEY_QUANTITY, 1 } };

        Dictionary<string, object> moneyAction = new Dictionary<string, object>();
        moneyAction.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        moneyAction.Add(ANL_KEY_CURRENCY, product.currencyCode);
        moneyAction.Add(ANL_KEY_LOCALE, product.countryCode);
        // Paid amounts are sent as text with a leading minus, for example a price of 4.99 becomes
        // "-4.99".
        moneyAction.Add(ANL_KEY_AMOUNT_PAID, "-" + product.price);
        moneyAction.Add(ANL_KEY_TYPE, CURRENCY_GEMS);
        moneyAction.Add(ANL_KEY_ITEM, item);
        moneyAction.Add(ANL_KEY_SUBTYPE, itemType);
        moneyAction.Add(ANL_KEY_CONTEXT, "store");
        moneyAction.Add(ANL_KEY_LEVEL, GameManager.Player.Level);

        // Sent through LogEvent under payment_action, so this event does not go to the server log.
        LogEvent(METHOD_VALUE_PAYMENT_ACTION, moneyAction);
    }

    public static void LogABTest(string testName, string variant, int control)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> abTest = new Dictionary<string, object>();
        abTest.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        abTest.Add(ANL_KEY_TEST, testName);
        abTest.Add(ANL_KEY_VARIANT, variant);
        abTest.Add(ANL_KEY_CONTROL, control);

        LogEvent(METHOD_VALUE_TEST_IMPRESSION, abTest);
    }

    public static void LogAdAction(string placement, string creative, string type)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> adAction = new Dictionary<string, object>();
        adAction.Add(ANL_KEY_PLAYER_ID, NetworkUtils.Instance.UserId);
        adAction.Add(ANL_KEY_PLACEMENT, placement);
        adAction.Add(ANL_KEY_CREATIVE, creative);
        adAction.Add(ANL_KEY_TYPE, type);

        LogEvent(METHOD_VALUE_AD_ACTION, adAction);
    }

    public static void LogAgeGate(int age)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        // Type codes: "2" when the player is not a kid, whatever the age; "1" for a kid older than
        // 3; "0" for a kid aged 3 or under. For example, a kid of 5 gives "1".
        string type = "0";

        if (!GameManager.AgeGateManager.IsKid())
        {
            type = "2";
        }
        else if (age > 3)
        {
            type = "1";
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "game";
        gameActionEvent[ANL_KEY_ACTION] = "age_gate";
        gameActionEvent[ANL_KEY_TYPE] = type;
        gameActionEvent[ANL_KEY_MESSAGE] = string.Empty;

        LogGameAction(gameActionEvent);
    }

    public static void LogHintTutorial(string analyticsKey)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        Dictionary<string, object> gameActionEvent = PrepareBaseInfo();

        gameActionEvent[ANL_KEY_CONTEXT] = "hint_button";
        gameActionEvent[ANL_KEY_ACTION] = "click";
        // No message key is set for hint clicks.
        gameActionEvent[ANL_KEY_TYPE] = analyticsKey;

        LogGameAction(gameActionEvent);
    }

    public static void LogTestEvent()
    {
        // Unlike the other public Log methods, this one skips the ANALYTICS check, so the flag is
        // only tested by the Assert.Test in LogEvent.
        Dictionary<string, object> map = new Dictionary<string, object>();

        map["intValue"] = 12;
        map["floatValue"] = 13.0f;
        map["stringValue"] = "nazdar";

        LogEvent("test", map);
    }

    #region instrumentation
    /// <summary>
    /// Common fields for every game action; number_players is always 0. Callers add context, action
    /// and type, and usually message, by indexer.
    /// </summary>
    private static Dictionary<string, object> PrepareBaseInfo()
    {
        Dictionary<string, object> baseInfo = new Dictionary<string, object>();
        baseInfo[ANL_KEY_PLAYER_ID] = NetworkUtils.Instance.UserId;
        baseInfo[ANL_KEY_LEVEL] = GameManager.Player.Level;
        baseInfo[ANL_KEY_NUMBER_PLAYERS] = 0;

        return baseInfo;
    }

    private static Dictionary<string, object> GetSoftCurrency()
    {
        Dictionary<string, object> softCurrency = new Dictionary<string, object>();
        // Gold maps to SoftMoney and silver to PvpMoney.
        softCurrency.Add(ANL_KEY_GOLD, GameManager.Player.CurrencyManager().SoftMoney);
        softCurrency.Add(ANL_KEY_SILVER, GameManager.Player.CurrencyManager().PvpMoney);

        return softCurrency;
    }

    private static Dictionary<string, object> GetHardCurrency()
    {
        Dictionary<string, object> softCurrency = new Dictionary<string, object>();
        softCurrency.Add(ANL_KEY_GEMS, GameManager.Player.CurrencyManager().HardMoney);

        return softCurrency;
    }
    #endregion
    #endregion

    #region internal methods
    private static void LogEvent(string analyticsEvent, Dictionary<string, object> jsonDictionary)
    {
        // Every public caller except LogTestEvent has already returned when ANALYTICS is off, so
        // this assert only guards paths that skipped that check.
        Assert.Test(Configure.GetBool("ANALYTICS", false), "Some analytics log doesnt have test on configuration!");
        IAnalyticsService analyticsService = ServiceLocator.GetService<IAnalyticsService>(false);
        analyticsService.LogEventWithContext(analyticsEvent, jsonDictionary);
    }

    private static void LogGameAction(Dictionary<string, object> jsonDictionary, bool logToServer = true)
    {
        Assert.Test(Configure.GetBool("ANALYTICS", false), "Some analytics log doesnt have test on configuration!");
        IAnalyticsService analyticsService = ServiceLocator.GetService<IAnalyticsService>(false);
        analyticsService.LogGameAction(jsonDictionary);

        // Only LogCardEvent passes false; every other game action is also offered to the server
        // log.
        if (logToServer)
        {
            LogToServer(jsonDictionary);
        }
    }

    private static void LogMoneyAction(Dictionary<string, object> jsonDictionary, bool logToServer = true)
    {
        Assert.Test(Configure.GetBool("ANALYTICS", false), "Some analytics log doesnt have test on configuration!");
        IAnalyticsService analyticsService = ServiceLocator.GetService<IAnalyticsService>(false);
        analyticsService.LogMoneyAction(jsonDictionary);

        if (logToServer)
        {
            LogToServer(jsonDictionary);
        }
    }

    private static void LogToServer(Dictionary<string, object> jsonDictionary)
    {
        // ReportingManager decides, against the INSTRUMENTATION_THRESHOLD setting, whether this
        // entry is sent at all.
        if (GameManager.ReportingManager.ShouldReport("INSTRUMENTATION_THRESHOLD"))
        {
            // The payload is flattened into alternating key and value strings after a fixed
            // "log_type", "analytics" pair. For example, context mission and action start give
            // [log_type, analytics, context, mission, action, start, ...], in the dictionary's
            // enumeration order.
            List<string> parameterList = new List<string>();

            parameterList.Add("log_type");
            parameterList.Add("analytics");

            foreach (string key in jsonDictionary.Keys)
            {
                parameterList.Add(key);
                // ToString is called on every value, so a null value here would throw.
                parameterList.Add(jsonDictionary[key].ToString());
            }

            GameManager.ReportingManager.LogToServer(ServerLogLevel.INFO, parameterList.ToArray());
        }
    }
    #endregion


    public static void LogOnboardingEvent(string action, string stepId)
    {
        if (!Configure.GetBool("ANALYTICS", false))
        {
            return;
        }

        var gameAction = PrepareBaseInfo ();
        gameAction[ANL_KEY_PLAYER_ID] = NetworkUtils.Instance.UserId;
        // No message key is set for onboarding steps.
        gameAction[ANL_KEY_CONTEXT] = "onboarding";
        gameAction[ANL_KEY_ACTION] = action;
        gameAction[ANL_KEY_TYPE] = stepId;

        LogGameAction(gameAction);

    }
}
