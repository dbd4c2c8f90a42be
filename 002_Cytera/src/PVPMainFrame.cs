/*
 * Drives the PVP main screen. DrawScreen shows either the info view (history cards, leaderboards,
 * shields) or the welcome view, depending on whether history can be shown, and then fills in the
 * player's name, title, rank image, trophies and wins. Update checks the shields once a second and
 * redraws them when they run out. Button handlers check the minimum level and change screens by
 * queuing ChangeUIStateEvents. Fight and rename come back through ResetUIState. History updates
 * received while the frame is enabled rebuild the card grid.
 */
using System;
using Cytera.Core;
using UnityEngine;

public class PVPMainFrame : InitDependentMonoBehavior 
{
    // COMPONENTS
    public GameObject InfoContainer;
    public GameObject WelcomeContainer;

    //INFO CONTAINER
    public UILabel UserName;
    public UILabel UserLevelTitle;
    public UISprite UserLevelRankImage;
    public UILabel UserTrophiesLabel;
    public UILabel UserTrophiesNum;
    public UILabel UserWinsLabel;
    public UILabel UserWinsNum;

    public ButtonWidgetAdapter ChangeNameButton;
    public ButtonWidgetAdapter RewardsButton;

    public TitleWidgetAdapter BattleTitle;
    public UILabel BattleCaptionA;
    public UILabel BattleCaptionCost;
    public UILabel BattleCaptionB;
    public ButtonWidgetAdapter BattleButton;
    
    public GameObject LeaderboardContainer;
    public UILabel LeaderboardButtonLabel;
    public GenericButtonHandler LeaderboardButtonHandler;

    //WELCOME CONTAINER
    public TitleWidgetAdapter WelcomeTitle;
    public UILabel WelcomeText1;
    public UILabel WelcomeText2;

    public UILabel ShieldStateLabel;
    public UILabel ShieldCountdownLabel;
    public GenericButtonHandler ShieldsButtonHandler;

    //SCROLL VIEW
    public UIGrid HistoryGrid;
    public PVPOpponentCardFrame PvpCardPrefab;
    public Transform PvpCardPlaceholderPrefab;

    /// <summary>
    /// Minimum number of card slots in the history grid; placeholders fill any slots the history
    /// leaves empty.
    /// </summary>
    public int MINIMUM_OPPONENT_FRAMES = 7;
    /// <summary>
    /// Cleared when a fight starts, so repeated clicks don't launch twice; DrawScreen sets it
    /// again.
    /// </summary>
    private bool _fightEnabled = true;
    /// <summary>
    /// Recomputed on each DrawScreen.
    /// </summary>
    private bool _allowRename = true;

    // STATE
    float UPDATE_CHECK_INTERVAL = 1.0f;
    private float _updateTime;
    /// <summary>
    /// Whether shields were running at the last draw; Update only checks the shields while this is
    /// true.
    /// </summary>
    private bool _shieldsActive;

    protected override void DoAwake()
    {
        // Sets the tokens that later texts use for their MaxPVPBattles and MinPVPLevel
        // placeholders.
        GameManager.TextManager.SetTokenValue("MaxPVPBattles", GameManager.DataManager.GetProp("PVPMaxArenaBattles"));
        GameManager.TextManager.SetTokenValue("MinPVPLevel", GameManager.DataManager.GetProp("MinimumPVPLevel"));
    }

    protected override void DoStart()
    {
        UserTrophiesLabel.text = GameManager.TextManager.GetText("PVP_MAIN_USER_TROPHIES_LABEL");
        UserWinsLabel.text = GameManager.TextManager.GetText("PVP_MAIN_USER_WINS_LABEL");
        
        RewardsButton.SetHandler(OnClickBounties);
        ChangeNameButton.SetHandler(OnClickRename);

        BattleCaptionA.text = GameManager.TextManager.GetText("PVP_MAIN_BATTLE_CAPTION_COST");
        BattleCaptionCost.text = "" + GameManager.DataManager.GetProp("PVPEnergyCost");
        BattleCaptionB.text = GameManager.TextManager.GetText("PVP_MAIN_BATTLE_CAPTION_TO_START");
        BattleButton.SetHandler(OnClickFight);

        // The shields handler is assigned directly, unlike the adapter buttons above.
        ShieldsButtonHandler.ClickHandler = OnClickShields;
    }

    public void DrawScreen()
    {
        _fightEnabled = true;
        // Rename needs both the network permission and the feature flag.
        _allowRename = NetworkUtils.Instance.CanRenameUser && Cytera.Core.Configure.GetBool("FEATURE_ENABLE_RENAME_USER");
        ChangeNameButton.gameObject.SetActive(_allowRename);

        //Check to make sure we want to show the container
        if (GameManager.Player.PVPManager().CanShowHistory())
        {
            WelcomeContainer.SetActive(false);
            InfoContainer.SetActive(true);
            DrawInfoContainer();

            DrawLeaderboards();
            DrawShields();
        }
        else
        {
            WelcomeContainer.SetActive(true);
            InfoContainer.SetActive(false);
            // The leaderboard is hidden in the welcome view.
            LeaderboardContainer.SetActive(false);

            // Players at or above the minimum level see the start-battling text; others see the
            // welcome text.
            if (CheckValidLevel())
                DrawStartBattlingMessage();
            else
                DrawWelcomeMessage();
        }

        UserName.text = NetworkUtils.Instance.UserName;
        UserLevelTitle.text = GameManager.Player.PVPManager().Title;
        // The rank sprite changes only if the atlas has it; otherwise the previous sprite stays.
        if (UserLevelRankImage.atlas.GetSprite(GameManager.Player.PVPManager().CurrentLevelImage) != null)
        {
            UserLevelRankImage.spriteName = GameManager.Player.PVPManager().CurrentLevelImage;
        }
        UserTrophiesNum.text = "" + GameManager.Player.CurrencyManager().PvpMoney;
        UserWinsNum.text = "" + GameManager.Player.PVPManager().XP;

        // Any recent history items force the recent-history dialog open each time the screen is
        // drawn.
        if (GameManager.Player.PVPManager().RecentHistoryItems() > 0)
        {
            GameManager.DialogManager.ForceDialog<PVPRecentHistoryDialog>();
        }
    }

    private void DrawWelcomeMessage()
    {
        WelcomeText1.text = GameManager.TextManager.GetText("PVP_MAIN_WELCOME_TEXT1");
        WelcomeText2.text = GameManager.TextManager.GetText("PVP_MAIN_WELCOME_TEXT2");
    }

    private void DrawStartBattlingMessage()
    {
        // The "[00ff00]" prefix is an NGUI color tag that makes the text green.
        WelcomeText1.text = "[00ff00]" + GameManager.TextManager.GetText("PVP_MAIN_START_BATTLING_TEXT1");
        WelcomeText2.text = "[00ff00]" + GameManager.TextManager.GetText("PVP_MAIN_START_BATTLING_TEXT2");
    }
    
    private void DrawInfoContainer()
    {
        // Old cards are removed first, so redrawing after a history update doesn't duplicate them.
        HistoryGrid.transform.DestroyAllChildren();
        int historyCount = 0;
        foreach (PVPHistoryOpponent historyOpponent in GameManager.Player.PVPManager().GetHistory())
        {
            var historyObject = NGUITools.AddChild(HistoryGrid.gameObject, PvpCardPrefab.gameObject);
            historyObject.GetComponent<PVPOpponentCardFrame>().Activate(historyOpponent);
            historyCount++;
        }

        // Add placeholders so our slots look full
        for ( ; historyCount < MINIMUM_OPPONENT_FRAMES; historyCount++)
        {
            NGUITools.AddChild(HistoryGrid.gameObject, PvpCardPlaceholderPrefab.gameObject);
        }

        HistoryGrid.Reposition();
    }

    private void DrawLeaderboards()
    {
        if (Cytera.Core.Configure.GetBool("FEATURE_ENABLE_LEADERBOARDS"))
        {
            LeaderboardContainer.SetActive(true);
            LeaderboardButtonLabel.text = GameManager.TextManager.GetText("PVP_INFO_BUTTON_LEADERBOARD");
            LeaderboardButtonHandler.ClickHandler = OnClickLeaderboard;
        }
        else
        {
            LeaderboardContainer.SetActive(false);
        }

    }

    private void DrawShields()
    {
        // Shields count as active whenever any time remains; UpdateShieldTime reads that value as
        // seconds.
        _shieldsActive = GameManager.Player.PVPManager().ShieldsRemaining() > 0;
        if (_shieldsActive)
        {
            ShieldStateLabel.text = GameManager.TextManager.GetText("PVP_MAIN_SHIELDS_ONLINE_CAPTION");
            ShieldStateLabel.color = Color.green;
            UpdateShieldTime();
        }
        else
        {
            ShieldStateLabel.text = GameManager.TextManager.GetText("PVP_MAIN_SHIELDS_OFFLINE_CAPTION");
            ShieldStateLabel.color = Color.red;
            ShieldCountdownLabel.text = "";
        }
    }

    void Update()
    {
        _updateTime += Time.deltaTime;
        if (_updateTime > UPDATE_CHECK_INTERVAL)
        {
            // Resetting to zero drops any overshoot, so checks run slightly more than one interval
            // apart.
            _updateTime = 0;
            // Inactive shields are not checked, so shields bought later only show after the next
            // DrawScreen.
            if (_shieldsActive)
            {
                bool newState = GameManager.Player.PVPManager().ShieldsRemaining() > 0;
                if (newState)
                {
                    UpdateShieldTime();
                }
                else
                {
                    // On expiry a message is queued and the shields are redrawn as offline, which
                    // clears _shieldsActive so the message is shown only once.
                    GameManager.EventManager.QueueEvent(new FullScreenTextEvent("SHIELDS_EXPIRED", FlyText.Style.BONUS));
                    DrawShields();
                }
            }
        }
    }

    private void UpdateShieldTime()
    {
        // Seconds only, so 3725 seconds shows as 1 hour, 2 minutes, 5 seconds; whole days count
        // as hours.
        TimeSpan span = new TimeSpan(0, 0, GameManager.Player.PVPManager().ShieldsRemaining());
        // Hours are left out under one hour and minutes when they are zero, but seconds always
        // show. For example, 3605 seconds gives "1 hours 5 seconds" after the label.
        string result = string.Format("{0}: {1}{2}{3}",
            GameManager.TextManager.GetTextByKey("PVP_MAIN_TIME_REMAINING"),
            span.TotalHours >= 1 ? string.Format("{0} {1} ", ((int)span.TotalHours).ToString(), GameManager.TextManager.GetTextByKey("TIME_HOURS")) : "",
            span.Minutes > 0 ? string.Format("{0} {1} ", span.Minutes.ToString(), GameManager.TextManager.GetTextByKey("TIME_MINUTES")) : "",
            string.Format("{0} {1} ", span.Seconds.ToString(), GameManager.TextManager.GetTextByKey("TIME_SECONDS")));

        ShieldCountdownLabel.text = result;
    }

    // EVENT HANDLING
    private void OnClickShields()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.ShieldsShop)));
    }

    private void OnClickFight()
    {
        // One launch per draw, and only at or above the minimum level.
        if (_fightEnabled && CheckValidLevel(true))
        {
            _fightEnabled = false;
            PVPArenaInstance instance = new PVPArenaInstance();
            // ResetUIState is passed along so the launch flow can rebuild this screen afterwards.
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPLaunchRouterState(instance, ResetUIState)));
        }
    }

    private void OnClickBounties() {
        if (CheckValidLevel(true))
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.BountyShop)));
    }

    private void OnClickRename()
    {
        if (_allowRename && CheckValidLevel(true))
        {
            RenameUserDialog renameUserDialog = GameManager.DialogManager.ForceDialog<RenameUserDialog>();
            // A successful rename rebuilds the screen so the new name shows.
            renameUserDialog.OnNameChanged = ResetUIState;
        }
    }

    private void OnClickLeaderboard()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new LeaderboardMainContext()));
    }

    private void ResetUIState()
    {
        // Queues a fresh PVP main state, which redraws this screen from scratch.
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(),true));
    }

    /// <summary>
    /// Returns false below MinimumPVPLevel. With notify set, it also shows a bubble with the level
    /// put into the PVP_MIN_LEVEL text.
    /// </summary>
    private bool CheckValidLevel(bool notify = false)
    {
        int minLevel = GameManager.DataManager.GetPropAsInt("MinimumPVPLevel");
        if (GameManager.Player.Level < minLevel)
        {
            if (notify)
            {
                TextFXManager.BubbleText(GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_MIN_LEVEL", "MinPVPLevel", minLevel.ToString()), "Card_c3po_Tier1");
            }
            return false;
        }

        return true;
    }

    public void OnEnable()
    {
        // Paired with OnDisable, so history updates are handled only while the frame is enabled.
        GameManager.EventManager.AddListener<PVPHistoryUpdatedEvent>(HandleHistoryUpdated);
    }

    public void OnDisable()
    {
        GameManager.DetachListener<PVPHistoryUpdatedEvent>(HandleHistoryUpdated);
    }

    private bool HandleHistoryUpdated(PVPHistoryUpdatedEvent evt)
    {
        // Only the history grid is rebuilt; the other labels keep their values until the next
        // DrawScreen.
        DrawInfoContainer();
        return false;
    }
}
