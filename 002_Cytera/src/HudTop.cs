/*
 * Top HUD bar showing credits, energy, gems, level, XP progress and the energy recharge countdown,
 * kept as a static instance that survives scene loads. DoStart subscribes to XP, currency and
 * energy events, whose handler only raises a flag, and to button clicks, which are routed by
 * button name. Update checks every quarter second. It refreshes the numbers when that flag or
 * actualiseAutomatic is set, and refreshes the recharge timer while mActualiseEnergyTime is set.
 */
using System;
using UnityEngine;
using Cytera.Core;

public class HudTop : InitDependentMonoBehavior
{
    // The width of the xpBar when maxed level (in virtual screen pixels).
    public float XPBAR_MAX_WIDTH = 684;

    public UIPanel LevelPanel;

    public UILabel creditsLabel;
    public UISprite creditsBackground;

    public UILabel energyLabel;
    public UISprite energyBackground;

    public UIPanel energyTimePanel;
    public ProgressBar energyTimeBar;
    public UILabel energyTimeLabel;

    public UILabel gemsLabel;
    public UISprite gemsBackground;

    public UILabel levelLabel;

    public ProgressBar xpBar;

    public float xpLabelRightMargin;

    public GameObject MessageContainer;
    public GameObject WarningMessageContainer;

    public GameObject EnergySaleContainer;
    public GameObject GemSaleContainer;

    private static HudTop _instance;

    private const float TWEEN_TIME = 0.6f;
    private const float UPDATE_CHECK_INTERVAL = 0.25f;

    private float _updateTime = 0;

    /// <summary>
    /// Set at the end of DoStart, so Update does nothing until the subscriptions and the first
    /// refresh have run.
    /// </summary>
    private bool mStarted = false;

    /// <summary>
    /// When true, the numbers refresh on every check interval regardless of events.
    /// </summary>
    public bool actualiseAutomatic = false;
    /// <summary>
    /// Raised by HandleHUDChange and cleared after the next refresh, so a burst of events within
    /// one interval costs a single refresh.
    /// </summary>
    bool actualiseNow = false;

    public static HudTop Instance
    {
        get
        {
            return _instance;
        }
    }


    protected override void DoAwake()
    {
        _instance = this;

        Assert.Test (creditsLabel != null && energyLabel != null && gemsLabel != null && levelLabel != null && xpBar != null &&
            energyTimeBar != null && energyTimeLabel != null, "Please fill all components in hud top script!");

        // Passing the component keeps its GameObject alive across scene loads, so the static
        // instance and its subscriptions persist.
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        // Unsubscribes the same handlers that DoStart registered, so events no longer reach a
        // destroyed HUD.
        GameManager.DetachListener<XpUpdatedEvent>(HandleHUDChange);
        GameManager.DetachListener<CurrencyUpdatedEvent>(HandleHUDChange);
        GameManager.DetachListener<EnergyUpdatedEvent>(HandleHUDChange);

        GameManager.DetachListener<ButtonClickedEvent>(HandleButtonClicked);
    }

	protected override void DoStart()
    {
        GameManager.EventManager.AddListener<XpUpdatedEvent>(HandleHUDChange, EventManager.Priority.DEFAULT);
        GameManager.EventManager.AddListener<CurrencyUpdatedEvent>(HandleHUDChange, EventManager.Priority.DEFAULT);
        GameManager.EventManager.AddListener<EnergyUpdatedEvent>(HandleHUDChange, EventManager.Priority.DEFAULT);

        GameManager.EventManager.AddListener<ButtonClickedEvent>(HandleButtonClicked, EventManager.Priority.DEFAULT);
        mStarted = true;
        UpdateLevelComponents();
        UpdateInformation();
        UpdateEnergyTimeInformation();
    }

    bool HandleButtonClicked(ButtonClickedEvent evt)
    {
        if (evt.PanelId != AnimatableUIPanel.TopHud)
            return false;

        // Only the first space-separated word counts, lowercased: a button named "Gems Button"
        // matches "gems".
        string buttonName = evt.ButtonName.Split(' ')[0].ToLower();

        switch (buttonName)
        {
            case HudConstants.BUTTON_GEMS:
                IPlatformService platformService = ServiceLocator.GetService<IPlatformService>(true);
                
                // Restricted accounts get an explanatory dialog instead of the store.
                if (!platformService.IsRestrictedAccount())
                {
                    GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.InAppShop, string.Empty, null), true));
                    // The interstitial shows only when the BURSTLY flag is on, the kill-switch
                    // value is exactly 0 and the age gate allows it.
                    if (Configure.GetBool("BURSTLY", false) && Configure.GetInt("KILLSWITCH_BURSTLY", -1) == 0 && GameManager.AgeGateManager.IsBurstlyAllowed())
                    {
                        ServiceLocator.GetService<IBurstlyService>(false).ShowInterstitial(Configure.GetString("BURSTLY_PRESHOP_INTERSTITIAL_ZONE_ID", null));
                    }
                }
                else
                {
                    GameLog.Log("InAppShopService - restricted mode", "IN_APP_SHOP");
                    GameManager.DialogManager.ForceDialog<ChildAccountActiveDialog>();
                }
                
                break;
            case HudConstants.BUTTON_CREDITS:
                OutOfSoftMoneyDialog oosmDialog = GameManager.DialogManager.ForceDialog<OutOfSoftMoneyDialog>();
                oosmDialog.SetType(OutOfXType.Buy);
                break;
            case HudConstants.BUTTON_ADD_SPACE:
                GameManager.DialogManager.ForceDialog<AddMoreSpaceDialog>();
                break;
            case HudConstants.BUTTON_ENERGY:
                // When energy is full, a bubble message appears instead of the purchase dialog.
                if (GameManager.Player.EnergyManager().FullyCharged)
                {
                    string text = GameManager.TextManager.GetText("ENERGY_FULLY_CHARGED");

                    TextFXManager.BubbleText(text, "Card_c3po_Tier1", 2.0f);
                }
                else
                {
                    OutOfEnergyDialog dialog = GameManager.DialogManager.ForceDialog<OutOfEnergyDialog>();
                    dialog.SetType(OutOfXType.Buy);
                }
                break;
            default:
                // Any other button name, such as hint or goals, only shows a placeholder bubble.
                TextFXManager.BubbleText("NOT_IMPLEMENTED", "Card_c3po_Tier1", 2f);
                break;
        }
        return false;
    }


    void Update()
    {
        if (mStarted)
        {
            //At least in the short term I don't want this to update every frame.
            _updateTime += Time.deltaTime;

            // At 60 frames per second, with a delta of about 0.0167, the check passes roughly
            // every 16 frames; the counter resets to zero rather than carrying over the excess.
            if (_updateTime > UPDATE_CHECK_INTERVAL)
            {
                _updateTime = 0;
                if (actualiseAutomatic || actualiseNow)
                {
                    UpdateInformation();
                    actualiseNow = false;
                }
                if (mActualiseEnergyTime)
                {
                    UpdateEnergyTimeInformation();
                }
            }
        }
    }

    //Meant to be run each time the number crunches need to be updated
    public void UpdateInformation()
    {
        Player player = GameManager.Player;

        creditsLabel.text = player.CurrencyManager().SoftMoney.ToString();

        energyLabel.text = player.EnergyManager().CurrentEnergy.ToString() + "/" + player.EnergyManager().MaxEnergy.ToString();

        gemsLabel.text = player.CurrencyManager().HardMoney.ToString();

        levelLabel.text = player.LevelManager().Level.ToString();

        // XP progress is measured within the current level: StartXP 100, MaxXP 300 and XP 150 give
        // 50 / 200 = 0.25.
        int playerLevelXpRange = player.MaxXP - player.StartXP;
        int playerLevelXpProgress = player.XP - player.StartXP;

        xpBar.GetComponent<UISlider>().value = (float)playerLevelXpProgress / (float)playerLevelXpRange;

        GameManager.EventManager.QueueEvent(new HUDUpdatedEvent());
    }

    public void UpdateEnergyTimeInformation()
    {
        EnergyManager energyMgr = GameManager.Player.EnergyManager();
        // A zero frequency returns before anything changes, which also keeps the bar fill below
        // from dividing by it.
        if(energyMgr.UPDATE_FREQUENCY == 0)
        {
            return;
        }

        if(energyMgr.FullyCharged == true)
        {
            energyTimePanel.alpha = 0;
        }
        else
        {
            energyTimePanel.alpha = 1;

            int secs = energyMgr.NextRechargeSecs();
            // The label is reformatted only when the whole-second value changes, e.g. 125 seconds
            // becomes "02:05"; because the cache starts at 0, a first value of 0 leaves the label
            // untouched.
            if(secs != mCurrentTimeValueSec)
            {
                mCurrentTimeValueSec = secs;
                int seconds = mCurrentTimeValueSec % 60;
                int minute = mCurrentTimeValueSec / 60;

                if (energyTimeLabel != null)
                {
                    energyTimeLabel.text = string.Format("{0:D2}:{1:D2}", minute, seconds);
                }
            }

            if (energyTimeBar != null)
            {
                // The fill grows as the recharge nears: 90000 remaining against an
                // UPDATE_FREQUENCY of 360000 gives 1 - 0.25 = 0.75.
                energyTimeBar.GetComponent<UISlider>().value = 1 - ((float)energyMgr.NextRechargeMillis() / (float)energyMgr.UPDATE_FREQUENCY);
            }
        }
    }
    private bool mActualiseEnergyTime = true;

    private int mCurrentTimeValueSec = 0;

    public void UpdateLevelComponents()
    {
        //AUTO SIZE XP BAR
        if (xpBar != null)
        {
            UISprite bgSprite = xpBar.gameObject.transform.Find("Background").GetComponent<UISprite>();
            UISprite fgSprite = xpBar.gameObject.transform.Find("Foreground").GetComponent<UISprite>();

            Bounds leftBounds = bgSprite.GetComponent<UISprite>().CalculateBounds();

            float rightWidth = creditsBackground.CalculateBounds().extents.x + 
                energyBackground.CalculateBounds().extents.x + 
                gemsBackground.CalculateBounds().extents.x;

            // Screen width in virtual pixels is the UIRoot's manual height times the camera
            // aspect, e.g. 640 * 1.5 = 960.
            float screenWidth = NGUITools.FindInParents<UIRoot>(creditsBackground.gameObject).manualHeight * UICamera.mainCamera.aspect;

            float baseXPWidth = screenWidth - rightWidth;

            float oldcenterPos = leftBounds.center.x;

            // The available width is divided by the background's x scale, less its old centre x,
            // and capped by XPBAR_MAX_WIDTH: 960 - 200 = 760 at scale 1 with centre 50 gives 710,
            // capped to 684.
            bgSprite.width = (int)Mathf.Min(baseXPWidth / bgSprite.transform.localScale.x - oldcenterPos, XPBAR_MAX_WIDTH);
            fgSprite.width = (int)(bgSprite.width * 1.1337326f);
        }
    }

    private bool HandleHUDChange(BaseEvent evt)
    {
        // Only flags the change; Update performs the refresh on its next check.
        actualiseNow = true;
        return false;
    }
}
