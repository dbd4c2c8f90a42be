using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's scenes, which are engine data and not written: each scene names its root objects and
/// their components, and sets only what the stand-in's blanks can't (the InitPrefabs, prefabs and
/// objects that need a particular component or child, and how screens nest). A scene's UI lives
/// under its "UI Root", beside the UI camera.
/// </summary>
public static class SceneTable
{
    private static GameObject _uiRoot;

    public static void Register()
    {
        EngineLoop.RegisterScene(GameConstants.SCENE_SPLASH, BuildIntro);
        EngineLoop.RegisterScene(GameConstants.SCENE_MAIN, BuildMain);
        EngineLoop.RegisterScene(GameConstants.SCENE_BATTLE, BuildBattle);
        EngineLoop.RegisterScene(GameConstants.SCENE_RESTART, () =>
        {
            UI(typeof(RestartSceneManager), go => go.GetComponent<RestartSceneManager>().startScreenPrefab = StartScreenPrefab());
        });
        EngineLoop.RegisterScene(GameConstants.SCENE_CRAWL, () => UI());
        ResourcePrefabs();
    }

    /// <summary>The prefabs the game loads with Resources.Load, set up once: the loaded prefab is kept.</summary>
    private static void ResourcePrefabs()
    {
        // A chapter's button plays the chapter's locked or unlocked sound.
        MissionLocationOuterFrame world = Resources.Load<MissionLocationOuterFrame>("Missions/MissionLocationOuterFrame");
        world.StandardChapterPrefab.ButtonHandler.gameObject.AddComponent<UIPlayAudioClipMap>();
        world.SpecialChapterPrefab.ButtonHandler.gameObject.AddComponent<UIPlayAudioClipMap>();
        // A chapter's button tells the quests that it shows, as "mission_button_" and the chapter's id.
        foreach (MissionChapterSelectorFrame chapter in new[] { world.StandardChapterPrefab, world.SpecialChapterPrefab }.Distinct())
        {
            chapter.QuestAvailableComp.gameObject.SetActive(false);
            chapter.QuestAvailableComp = chapter.ButtonHandler.gameObject.AddComponent<AvailableForQuests>();
        }
        // A mission's rewards are covers that open at a tap.
        MissionCompleteFrame complete = Resources.Load<MissionCompleteFrame>("Battle/MissionCompleteFrame");
        complete.missionRewardsFrame.RewardContainerPrefab.gameObject.AddComponent<BoxCollider>();
        // The mission's end frames and their three buttons tell the quests that they show; the final frame shows once swapped in.
        complete.missionFinalFrame.gameObject.SetActive(false);
        QuestId(complete.missionFinalFrame, "MissionFinalFrame");
        MissionLostFrame lost = Resources.Load<MissionLostFrame>("Battle/MissionLostFrame");
        QuestId(lost, "MissionLostFrame");
        foreach ((ButtonWidgetAdapter left, ButtonWidgetAdapter center, ButtonWidgetAdapter right) in new[] {
            (complete._LeftButtonAdapter, complete._CenterButtonAdapter, complete._RightButtonAdapter),
            (lost._LeftButtonAdapter, lost._CenterButtonAdapter, lost._RightButtonAdapter) })
        {
            left._QuestId = "mission_complete_frame_left";
            center._QuestId = "mission_complete_frame_center";
            right._QuestId = "mission_complete_frame_right";
        }
    }

    /// <summary>The widget tells the quests, under the id, when it shows and when it is tapped.</summary>
    private static void QuestId(Component widget, string id)
    {
        widget.gameObject.AddComponent<AvailableForQuests>().uniqueId = id;
    }

    /// <summary>
    /// The scene's UI Root with its camera (orthographic, one unit above and below its centre, as the root is scaled), and
    /// under it an object with the component.
    /// </summary>
    private static void UI(Type component = null, Action<GameObject> setup = null)
    {
        _uiRoot = EngineLoop.CreateSceneRoot("UI Root", typeof(UIRoot));
        Camera camera = Child(_uiRoot, "Camera", typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        if (component != null)
        {
            Add(component, setup);
        }
    }

    /// <summary>An object with the component under the parent (the UI Root unless given); setup runs before it awakes.</summary>
    private static GameObject Add(Type component, Action<GameObject> setup = null, Transform parent = null)
    {
        return EngineLoop.CreateSceneRoot(component.Name, go =>
        {
            go.transform.parent = parent ?? _uiRoot.transform;
            setup?.Invoke(go);
        }, component);
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// The battle: the camera rig that walks the level, the battle's manager with its portraits of the player's cards
    /// and the figures of the enemies, the scripts that play and tell its turns, and its speech bubbles.
    /// </summary>
    private static void BuildBattle()
    {
        UI();
        TextFX();
        EngineLoop.CreateSceneRoot("Main Camera", go => go.tag = "MainCamera", typeof(Camera), typeof(SimplePathMover));
        EngineLoop.CreateSceneRoot("BattleManager", go =>
        {
            BattleManager battle = go.GetComponent<BattleManager>();
            // The loading progress shows on the loading screen.
            battle.LoadingProgressLabel.transform.parent = battle.LoadingScreenNode.transform;
            Portraits(battle.PortraitManager);
            Dolls(battle.PaperDollManager);
        }, typeof(BattleManager));
        // The event sequencer plays each turn's events and ends the turn when they are done; the text info shows
        // the targeting hints.
        EngineLoop.CreateSceneRoot("EventSequencer", typeof(EventSequencer));
        EngineLoop.CreateSceneRoot("TextInfo", typeof(TextInfo));
    }

    /// <summary>
    /// The portraits are a UI of their own (sized from its root, with its camera). A portrait takes taps; its container
    /// plays the card's select, ability and death clips when told; its health bar is a slider; its fly texts are labels
    /// that end with their clip.
    /// </summary>
    private static void Portraits(PortraitManager portraits)
    {
        portraits.gameObject.AddComponent<UIRoot>();
        portraits.cameraNode.AddComponent<Camera>();
        PortraitCardHandler card = portraits.cardPrefab;
        card.gameObject.AddComponent<OvertapHandler>();
        card.gameObject.AddComponent<Animation>();
        card.containerHandler.cardHandler = card;
        card.hpBar.gameObject.AddComponent<UISlider>();
        card.hpBar.gameObject.AddComponent<TweenSlider>();
        Animation container = card.containerHandler.gameObject.AddComponent<Animation>();
        container.playAutomatically = false;
        Clips(container, "PortraitCardSelect", "PortraitCardUnSelect",
            "PortraitCardDie", "PortraitCardAbilityOwnerActivated", "PortraitCardAbilityOtherActivated",
            "PortraitCardAbilityOwnerActivatedWithTarget", "PortraitCardAbilityOtherActivatedWithTarget",
            "PortraitCardAbilityTargetSelect", "PortraitCardAbilityTargetUnSelect");
        portraits.portraitFlyingText = FlyingText("portraitFlyingText");
    }

    /// <summary>
    /// An enemy is a figure (animated by its health) that takes taps, with its highlight and the world UI above it: its
    /// power bar of cells and the local container of its selection marks (tweens of groups 1 and 2) and fly texts.
    /// </summary>
    private static void Dolls(PaperDollManager dolls)
    {
        dolls.dollPrefab = EngineLoop.CreatePrefab("dollPrefab", typeof(BoxCollider), typeof(PaperDollHandler),
            typeof(OvertapHandler), typeof(Animator), typeof(Animation)).transform;
        // At no health the figure plays its death, whose event ends its part in the battle.
        AnimationClip death = new AnimationClip { name = "health<1" };
        death.AddEvent(new AnimationEvent { functionName = "OnDeathAnim" });
        dolls.dollPrefab.GetComponent<Animation>().clip = death;
        dolls.dollPrefab.GetComponent<Animation>().playAutomatically = false;
        dolls.dollPrefab.GetComponent<Animator>().clipState = death.name;
        dolls.characterSelectedPrefab = EngineLoop.CreatePrefab("characterSelectedPrefab").transform;
        At(dolls.characterSelectedPrefab.gameObject, "HCharScaleStates", typeof(Animation));
        At(dolls.characterSelectedPrefab.gameObject, "HCharScaleStates/HighlightedCharacter/HighlightedCharacterProgress",
            typeof(Animation));
        PaperDollPowerHandler ui = EngineLoop.CreatePrefab("uiPrefab", typeof(PaperDollPowerHandler))
            .GetComponent<PaperDollPowerHandler>();
        ui.ActiveCell.AddComponent<UISprite>();
        ui.BackgroundCell.AddComponent<UISprite>();
        At(ui.gameObject, "LocalContainer/SelectionContainer/Ring", typeof(TweenColor)).GetComponent<TweenColor>().tweenGroup = 1;
        At(ui.gameObject, "LocalContainer/SelectionContainer/Mark", typeof(TweenColor)).GetComponent<TweenColor>().tweenGroup = 2;
        dolls.uiPrefab = ui.transform;
        dolls.paperdollFlyingText = FlyingText("paperdollFlyingText");
    }

    /// <summary>
    /// A fly text: a label whose clip, two seconds long, plays as it appears; at the clip's end (an event that the battle's
    /// code adds, else the clip's own) its TextFX removes its holder.
    /// </summary>
    private static GameObject FlyingText(string name, bool endEvent = false)
    {
        GameObject text = EngineLoop.CreatePrefab(name, typeof(LabelHandle));
        AnimationClip clip = new AnimationClip { name = "FlyText", length = 2f };
        if (endEvent)
        {
            clip.AddEvent(new AnimationEvent { functionName = "AnimationEnded", time = clip.length });
        }
        GameObject label = text.GetComponent<LabelHandle>().label.gameObject;
        label.AddComponent<Animation>().clip = clip;
        label.AddComponent<TextFX>();
        return text;
    }

    /// <summary>An animation with a blank clip of each name.</summary>
    private static void Clips(Animation animation, params string[] names)
    {
        foreach (string name in names)
        {
            animation.clip = new AnimationClip { name = name };
        }
    }

    /// <summary>The object at the path under a prefab, made as needed, with those components added.</summary>
    private static GameObject At(GameObject prefab, string path, params Type[] components)
    {
        Transform t = prefab.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.Find(name);
            if (child == null)
            {
                child = EngineLoop.CreatePrefab(name).transform;
                child.parent = t;
            }
            t = child;
        }
        foreach (Type component in components)
        {
            t.gameObject.AddComponent(component);
        }
        return t.gameObject;
    }

    /// <summary>
    /// GameInit spawns the GameManager first, then the managers that register themselves with it;
    /// the splash screen shows the loading bar, then the start screen.
    /// </summary>
    private static void BuildIntro()
    {
        // The onboarding glass pane's blocker covers the screen while a quest holds it; a tap on it gets the quest's
        // "land of no" text.
        GlassPane glass = Resources.Load<GlassPane>("Onboarding/GlassPane");
        glass.defaultClickReactor.gameObject.SetActive(false);
        glass.defaultClickReactor = glass.blocker.AddComponent<OnClickReactor>();
        glass.blocker.AddComponent<BoxCollider>();
        EngineLoop.CreateSceneRoot("GameInit", go => go.GetComponent<GameInit>().InitPrefabs = new[]
        {
            GameManagerPrefab(),
            EngineLoop.CreatePrefab("Audio", typeof(SoundManager)),
            EngineLoop.CreatePrefab("FontManager", typeof(FontManager)),
            EngineLoop.CreatePrefab(InfoManager.INFO_MANAGER_OBJECT_NAME.Trim('_'), typeof(InfoManager)),
        }, typeof(GameInit));
        UI(typeof(SplashScreen), go =>
        {
            SplashScreen splash = go.GetComponent<SplashScreen>();
            splash.startScreenPrefab = StartScreenPrefab();
            // The loading bar's ticks are lit through their renderer's material.
            splash.loadingScreen.percentageTick.AddComponent<MeshRenderer>();
        });
    }

    /// <summary>The game manager; its battles take turns in rounds, slot by slot (its stored turn type).</summary>
    private static GameObject GameManagerPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("GameManager", typeof(GameManager));
        prefab.GetComponent<GameManager>().turnType = TurnType.Rounds;
        return prefab;
    }

    /// <summary>The start screen; a tap on "tap to start" goes on.</summary>
    private static GameObject StartScreenPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("StartScreen", typeof(StartScreen));
        GameObject tap = prefab.GetComponent<StartScreen>().tapToStart.gameObject;
        tap.AddComponent<BoxCollider>();
        tap.AddComponent<StartScreenReactor>();
        return prefab;
    }

    /// <summary>The main menus: a screen group (ISceneManager) for each, switched by MainSceneManager, and the HUD.</summary>
    private static void BuildMain()
    {
        UI(typeof(MainSceneManager));
        Add(typeof(HudTop), go =>
        {
            // The XP bar is a slider sized from its two sprites.
            GameObject xpBar = go.GetComponent<HudTop>().xpBar.gameObject;
            xpBar.AddComponent<UISlider>();
            Child(xpBar, "Background", typeof(UISprite));
            Child(xpBar, "Foreground", typeof(UISprite));
            // The energy recharge bar is a slider.
            go.GetComponent<HudTop>().energyTimeBar.gameObject.AddComponent<UISlider>();
            // The hint button asks the screen for its help; the credits, gems and energy buttons offer more of them, and the
            // add-space button more card and part space.
            Reporters(go.transform, AnimatableUIPanel.TopHud, "Hint", "Credits", "Gems", "Energy", "AddSpace");
        });
        Add(typeof(BottomHud), go =>
        {
            // The bottom bar's buttons, each named for its action (see BottomHud).
            Reporters(go.GetComponent<BottomHud>().buttonContainer, AnimatableUIPanel.BottomHud, "b_Events", "b_Crew", "b_Crates",
                "b_Arena", "b_Other");
            // The quests point at the special events' and the crew's buttons.
            QuestId(go.GetComponent<BottomHud>().buttonContainer.Find("b_Events"), "mission_button");
            QuestId(go.GetComponent<BottomHud>().buttonContainer.Find("b_Crew"), "edit_team_button");
        });
        Add(typeof(TitleBar), go =>
        {
            // A title is a label that fades in and takes its colour by tweens on the label's own object.
            TitleBar bar = go.GetComponent<TitleBar>();
            UnityEngine.Object.DestroyImmediate(bar.TitleItem.gameObject);
            TitleItem item = EngineLoop.CreatePrefab("TitleItem", typeof(TitleItem)).GetComponent<TitleItem>();
            UnityEngine.Object.DestroyImmediate(item.LabelAlphaTween.gameObject);
            UnityEngine.Object.DestroyImmediate(item.LabelColorTween.gameObject);
            item.LabelAlphaTween = item.Label.gameObject.AddComponent<TweenAlpha>();
            item.LabelColorTween = item.Label.gameObject.AddComponent<TweenColor>();
            bar.TitleItem = item.transform;
        });
        foreach (Type hud in new[] { typeof(HintBar), typeof(BackButtonBar), typeof(TopHudEnergySale), typeof(TopHudGemSale) })
        {
            Add(hud);
        }
        TextFX();
        ScreenGroup(typeof(MissionSceneManager), go =>
        {
            MissionSceneManager missions = go.GetComponent<MissionSceneManager>();
            // The worlds scroll in a panel whose first child is their grid, centred on the focused world.
            missions.worldGrid.transform.parent = missions.worldDraggablePanel.transform;
            missions.centering = missions.worldGrid.gameObject.AddComponent<UICenterOnChild>();
            missions.navigationDots._ScrollingPanel = missions.worldDraggablePanel.transform;
            // The bank of worlds follows the dots' world and names it in the title bar.
            UnityEngine.Object.DestroyImmediate(missions.navigationDots.FocusHandler.gameObject);
            missions.navigationDots.FocusHandler = missions.worldBank.transform;
            missions.worldBank.gameObject.AddComponent<MissionWorldLabel>();
            // The operations scroll in a panel whose first child is their grid; its arrows follow that panel.
            MissionOperationController operations = missions.operationContainerPrefab;
            operations.scrollView.gameObject.AddComponent<UIPanel>();
            operations.grid.transform.parent = operations.scrollView.transform;
            operations.arrows._ScrollingPanel = operations.scrollView.transform;
            // A locked operation's lock shows its text.
            At(operations.operationPrefab.missionLockContainer, "lockLabel", typeof(UILabel), typeof(LocalizeUILabel))
                .GetComponent<LocalizeUILabel>().locKey = "MISSION_OPERATION_LOCKED";
        });
        ScreenGroup(typeof(CrewSceneManager), go =>
        {
            Crew(go);
            MissionLaunch(go.GetComponent<CrewSceneManager>());
        });
        FrameGroup(typeof(StoreSceneManager), Store);
        ScreenGroup(typeof(FriendSceneManager), null);
        ScreenGroup(typeof(CheatsSceneManager), Cheats);
        FrameGroup(typeof(LeaderboardSceneManager), Leaderboard);
        ScreenGroup(typeof(SettingsSceneManager), SettingsScreen);
        FrameGroup(typeof(PVPSceneManager), Arena);
    }

    /// <summary>Buttons of the panel that report their clicks, each named for its action.</summary>
    private static void Reporters(Transform parent, AnimatableUIPanel panel, params string[] names)
    {
        foreach (string name in names)
        {
            GameObject button = new GameObject(name, typeof(ButtonClickReporter));
            button.GetComponent<ButtonClickReporter>().panelId = panel;
            button.transform.parent = parent;
        }
    }

    /// <summary>The developer tools' buttons: each sends its cheat, by name, to the tools' manager.</summary>
    private static void Cheats(GameObject go)
    {
        foreach (string cheat in new[] { "GetRich", "LevelUp", "RefillEnergy", "OnPromoteAllCards", "Buy1", "FakePromotionMessage",
            "FakeDemotionMessage", "FakeSeasonEndMessage" })
        {
            UIButtonMessage button = new GameObject(cheat, typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
            button.target = go;
            button.functionName = cheat;
            button.transform.parent = go.GetComponent<CheatsSceneManager>().SceneContainer.transform;
        }
    }

    /// <summary>
    /// The arena's screens: the crate and shield frames wait, hidden, in their containers; in the main frame the
    /// league's and the revenge's parts sit in their containers.
    /// </summary>
    private static void Arena(GameObject go)
    {
        PVPSceneManager pvp = go.GetComponent<PVPSceneManager>();
        Nest(pvp.crateConfirmContainer, pvp.crateConfirmFrame);
        Nest(pvp.crateOpenContainer, pvp.crateOpenFrame);
        Nest(pvp.shieldSelectContainer, pvp.shieldSelectFrame);
        foreach (GameObject container in new[] { pvp.crateConfirmContainer, pvp.crateOpenContainer, pvp.shieldSelectContainer })
        {
            container.SetActive(false);
        }
        NewPVPMainFrame frame = EngineLoop.CreatePrefab("NewPVPMainFrame", typeof(NewPVPMainFrame)).GetComponent<NewPVPMainFrame>();
        Nest(frame.LeagueContainer, frame.UserLeagueIcon, frame.UserTrophiesNum, frame.UserNextTrophiesNum, frame.LeagueTierName,
            frame.LeagueEndTime, frame.LeagueCurrentBoostNum, frame.LeagueNextBoostNum, frame.LeagueButton, frame.ViewRewardsButton);
        Nest(frame.NoLeagueContainer, frame.NoLeagueEndTime);
        Nest(frame.RevengeContainer, frame.RevengeAdapter, frame.RevengeNotif);
        pvp.mainFramePrefab = frame;
    }

    private static void Nest(GameObject container, params Component[] parts)
    {
        foreach (Component part in parts)
        {
            part.transform.parent = container.transform;
        }
    }

    /// <summary>The store's screens: the storefront's items scroll in a panel whose first child is their grid, with arrows.</summary>
    private static void Store(GameObject go)
    {
        StorefrontFrame front = go.GetComponent<StoreSceneManager>().storefrontPrefab;
        front.ScrollView.gameObject.AddComponent<UIPanel>();
        front.ItemGrid.transform.parent = front.ScrollView.transform;
        ScrollingArrows arrows = front.ScrollView.gameObject.AddComponent<ScrollingArrows>();
        arrows._ScrollingPanel = front.ScrollView.transform;
        arrows._LeftArrowTemplate = EngineLoop.CreatePrefab("LeftArrow", typeof(UISprite)).GetComponent<UISprite>();
        // The offer wall's tab sits in its container; the shipped items' plain frame has no special-offer or sale overlay.
        front.TapjoyButtonWidget.transform.parent = front.TapjoyButtonContainer.transform;
        // A highlighted tile (the offer wall's, a starter pack) is framed by a coloured copy of the highlight.
        front.HighlightFrameOrigin.AddComponent<UISprite>();
        // The bounty store's count shows in its container.
        Nest(front.CurrencyContainer, front.CurrencyLabel, front.CurrencyAmount);
        // A tile's buy button is made from the storefront's button origins (one for each place and highlight).
        front.ButtonLeftOrigin = front.ButtonCenterOrigin = front.ButtonRightOrigin = front.ButtonLeftGreenOrigin =
            front.ButtonCenterGreenOrigin = front.ButtonRightGreenOrigin = EngineLoop.CreatePrefab("BuyButton", typeof(ButtonWidgetSource)).transform;
        PurchaseItemFrame item = Resources.Load<PurchaseItemFrame>("Store/PurchaseItemFrame");
        if (item.specialFrame != null)
        {
            UnityEngine.Object.DestroyImmediate(item.specialFrame.gameObject);
            UnityEngine.Object.DestroyImmediate(item.saleFrame.gameObject);
        }
        // The confirm frame's description fades with an alpha tween.
        StoreCrateHandler crates = go.GetComponent<StoreSceneManager>()._StoreCrateHandler;
        crates.purchaseItemConfirmPrefab._descriptionContainer.AddComponent<TweenAlpha>();
        // The confirm frame's buttons carry their texts' keys; the quests point at its Buy.
        crates.purchaseItemConfirmPrefab.CancelButtonWidget._UnlockLocKey = "STORE_CONFIRM_BUTTON_CANCEL";
        crates.purchaseItemConfirmPrefab.BuyButtonWidget._UnlockLocKey = "STORE_CONFIRM_BUTTON_BUY";
        crates.purchaseItemConfirmPrefab.BuyButtonWidget._QuestId = "store_button_buy";
        // The complete frame's crate slides in, then opens.
        PurchaseCompleteFrame complete = crates.purchaseCompletePrefab;
        complete._crateContainer.AddComponent<TweenPosition>().onFinished.Add(new EventDelegate(complete, "OnCratePositionTweenFinished"));
        // The shipped crate: its model opens by an animation and holds a slot for each of three cards.
        GameObject crate = Resources.Load<GameObject>("packs/crate_basic");
        if (crate.GetComponent<CrateCardLink>() == null)
        {
            CrateCardLink link = crate.AddComponent<CrateCardLink>();
            link._CrateObject = EngineLoop.CreatePrefab("model", typeof(Animation));
            Transform[] slots = new[] { "left", "middle", "right" }.Select(name => EngineLoop.CreatePrefab(name).transform).ToArray();
            foreach (Transform slot in slots)
            {
                slot.parent = link._CrateObject.transform;
            }
            link._LeftCardContainer = slots[0];
            link._MiddleCardContainer = slots[1];
            link._RightCardContainer = slots[2];
        }
    }

    /// <summary>
    /// The settings screen: its buttons' handler works on the screen group's panels; the referral button sits in a row of
    /// its own; the Facebook and game-service buttons are the game connections, the leaderboard and achievements the game
    /// service's group; the Facebook button's locked and unlocked looks each hold their text (connected or not).
    /// </summary>
    private static void SettingsScreen(GameObject go)
    {
        SettingsSceneManager settings = go.GetComponent<SettingsSceneManager>();
        Add(typeof(SettingsButtonHandler), h =>
        {
            SettingsButtonHandler handler = h.GetComponent<SettingsButtonHandler>();
            foreach (GameObject blank in new[] { handler.aboutContainer, handler.settingsContainer, handler.languageContainer })
            {
                UnityEngine.Object.DestroyImmediate(blank);
            }
            handler.aboutContainer = settings.aboutContainer;
            handler.settingsContainer = settings.settingsContainer;
            handler.languageContainer = settings.languageContainer;
            handler.referralButton.transform.parent = new GameObject("referralRow").transform;
            handler.referralButton.transform.parent.parent = h.transform;
            GameObject facebook = EngineLoop.CreatePrefab("OriginPrefab", typeof(ButtonIconWidgetSource));
            ButtonWidgetController look = facebook.GetComponent<ButtonIconWidgetSource>()._Button;
            look.LockText.transform.parent = look.LockContainer.transform;
            look.UnlockText.transform.parent = look.UnlockContainer.transform;
            handler.facebookButton.OriginPrefab = facebook.transform;
            handler.facebookButton._UnlockLocKey = "SETTINGS_FACEBOOK";
            handler.facebookButton._LockLocKey = "SETTINGS_FACEBOOK_CONNECTED";
            handler.leaderboardButton.transform.parent = handler.gameServiceContainer.transform;
            handler.achievementButton.transform.parent = handler.gameServiceContainer.transform;
            foreach (Component connection in new Component[] { handler.facebookButton, handler.gameServiceButton, handler.controllerButton,
                handler.gameServiceContainer.transform })
            {
                connection.transform.parent = handler.gameConnectionContainer.transform;
            }
            SettingsControls(handler);
        }, settings.settingsContainer.transform);
        AboutAndLanguage(settings);
    }

    /// <summary>
    /// The settings' sliders tell the handler when they are let go (battle speed in three steps, sound and music in five);
    /// the buttons show their names.
    /// </summary>
    private static void SettingsControls(SettingsButtonHandler handler)
    {
        foreach ((DiscreteSlider slider, int steps, string method) in new[] { (handler.battleSpeedSlider, 3, "OnBattleSpeedSliderChange"),
            (handler.soundSlider, 5, "OnSoundsSliderChange"), (handler.musicSlider, 5, "OnMusicSliderChange") })
        {
            slider._StepCount = steps;
            slider.OnSlideChangeCallbackObject = handler.gameObject;
            slider.OnSliderChangeMethod = method;
        }
        handler.helpButton._UnlockLocKey = "SETTINGS_HELP";
        handler.aboutButton._UnlockLocKey = "ABOUT";
        handler.setLanguageButton._UnlockLocKey = "SETTINGS_LANGUAGE";
        handler.privacyPolicyButton._UnlockLocKey = "SETTINGS_PRIVACY";
        handler.termsOfUseButton._UnlockLocKey = "SETTINGS_TERMS";
    }

    /// <summary>
    /// The about panel with its two links, and the language panel: a toggle a locale (named "Language-" and the locale,
    /// with its "Highlight-" mark), one on at a time, then OK.
    /// </summary>
    private static void AboutAndLanguage(SettingsSceneManager settings)
    {
        Add(typeof(AboutHandler), null, settings.aboutContainer.transform);
        EngineLoop.CreateSceneRoot("LanguageHandler", go =>
        {
            LanguageHandler languages = go.GetComponent<LanguageHandler>();
            // The OK button comes first in the panel, so it is built when the handler wakes and hands it its click.
            languages.okButton.transform.parent = settings.languageContainer.transform;
            go.transform.parent = settings.languageContainer.transform;
            languages.okButton._UnlockLocKey = "SETTINGS_LANGUAGE_OK";
            foreach ((string locale, string name) in new[] { (LocaleData.CULTURE_ENGLISH, "English"), (LocaleData.CULTURE_FRENCH, "Français") })
            {
                GameObject toggle = new GameObject("Language-" + locale, typeof(UIToggle));
                toggle.transform.parent = languages.grid.transform;
                toggle.GetComponent<UIToggle>().group = 1;
                toggle.GetComponent<UIToggle>().onChange.Add(new EventDelegate(languages, "SwitchLanguage"));
                Child(toggle, "Highlight-" + locale, typeof(UISprite));
                GameObject label = new GameObject("Label", typeof(UILabel));
                label.transform.parent = toggle.transform;
                label.GetComponent<UILabel>().text = name;
            }
        }, typeof(LanguageHandler));
    }

    /// <summary>
    /// The screens before a mission, in the crew's group: the team (the squad's five slots, each card taking taps, the
    /// helper's Change and Keep buttons above the detail card) and the helper chooser (the helpers' cards take taps).
    /// </summary>
    private static void MissionLaunch(CrewSceneManager crew)
    {
        MissionLaunchTeamFrame team = crew.launchTeamPrefab;
        team.gameObject.AddComponent<DragArbiter>();
        Slots(team.missionGrid, team.missionDragSource, 5);
        team.crewCardPrefab = EngineLoop.CreatePrefab("crewCard", typeof(PortraitCardController), typeof(CardClickReporter),
            typeof(BoxCollider)).transform;
        team.changeButtonWidgetAdapter.OriginPrefab.gameObject.AddComponent<UIPanel>();
        team.keepButtonWidgetAdapter.OriginPrefab.gameObject.AddComponent<UIPanel>();
        crew.helperChoosePrefab.helperCardPrefab = EngineLoop.CreatePrefab("helperCard", typeof(HelperCardController),
            typeof(CardClickReporter), typeof(BoxCollider));
        // A helper held shows its preview.
        crew.helperChoosePrefab.helperCardPrefab.GetComponent<CardClickReporter>()._HandleHold = true;
        // The quests point at the helper chooser and at the launch button.
        QuestId(crew.helperChoosePrefab, "HelperChooserFrame");
        team.continueButtonWidgetAdapter._QuestId = "button_launch_team";
    }

    /// <summary>
    /// The crew's screens. A card shows its stats, takes taps and takes dropped cards; the crew frame settles its drags
    /// (DragArbiter): its squad is four slots inside the mission drag source, its reserves a scroller of slots, each
    /// holding a draggable card, inside the reserves drag source.
    /// </summary>
    private static void Crew(GameObject go)
    {
        CrewSceneManager crew = go.GetComponent<CrewSceneManager>();
        GameObject card = EngineLoop.CreatePrefab("crewCard", typeof(PortraitCardController), typeof(CardClickReporter),
            typeof(DropCard), typeof(BoxCollider));
        card.GetComponent<PortraitCardController>().panelId = AnimatableUIPanel.CrewPanel;

        CrewFrame frame = crew.crewFramePrefab;
        frame.crewCardPrefab = card.transform;
        frame.dragArbiter = frame.gameObject.AddComponent<DragArbiter>();
        Slots(frame.missionGrid, frame.missionDragSource, 4);
        EfficientScroller reserves = frame.reservesScroller;
        reserves.transform.parent = frame.reservesDragSource.transform;
        ReserveCardViewTemplate template = Scroller<ReserveCardDataProvider, ReserveCardViewTemplate>(reserves, "reserve",
            typeof(FixedCardContainer), typeof(DropFrame));
        template.bounds.enabled = false;
        template.crewCard.panelId = AnimatableUIPanel.CrewPanel;
        foreach (Type component in new[] { typeof(CardClickReporter), typeof(DragCard), typeof(DropCard), typeof(BoxCollider) })
        {
            template.crewCard.gameObject.AddComponent(component);
        }

        // A card's detail: a scroller of all the player's cards.
        Scroller<CardDataProvider, CardDetailViewTemplate>(crew.detailFramePrefab.scroller, "cardDetail").bounds.enabled = false;
        crew.detailFramePrefab._TrainButtonWidgetAdapter._QuestId = "button_train";

        // A part shows its name and count and takes taps. A card or part held shows its detail where the screen listens
        // for holds (training).
        GameObject part = EngineLoop.CreatePrefab("partCard", typeof(PartsController), typeof(CardClickReporter), typeof(BoxCollider));
        card.GetComponent<CardClickReporter>()._HandleHold = part.GetComponent<CardClickReporter>()._HandleHold = true;

        // Training: the materials' slots and the consumables beside them, in a scrolling panel; the frame's XP effect
        // sweeps a panel.
        TrainingFrame training = crew.trainingFramePrefab = EngineLoop.CreatePrefab("trainingFrame", typeof(TrainingFrame),
            typeof(XPUpEffect), typeof(SweepingPanel)).GetComponent<TrainingFrame>();
        training.gameObject.AddComponent<UIPanel>();
        training.trainingXPBar.gameObject.AddComponent<UISprite>();
        training.consumablesPanel.gameObject.AddComponent<UIScrollView>();
        training.consumablesGrid.transform.parent = training.consumablesPanel.transform;
        TrainingConsumableFrame consumable = EngineLoop.CreatePrefab("consumable", typeof(TrainingConsumableFrame)).GetComponent<TrainingConsumableFrame>();
        consumable.crewCardPrefab = card.transform;
        consumable.partsCardPrefab = part.transform;
        training.consumableCardPrefab = consumable.transform;
        TrainingMaterialFrame material = EngineLoop.CreatePrefab("material", typeof(TrainingMaterialFrame)).GetComponent<TrainingMaterialFrame>();
        // A tier's tiles are laid out in a grid.
        material.tierController.tierContainer.gameObject.AddComponent<UIGrid>();
        training.materialCardPrefab = material.transform;
        training.emptyMaterialsBuyCratesAdapter.transform.parent = training.emptyMaterialsContainer;
        training.emptyMaterialsPlayMissionsAdapter.transform.parent = training.emptyMaterialsContainer;
        training.GetComponent<SweepingPanel>()._SweepTween = Sweep(training.gameObject);
        // The quests point at the card in training and at its train button.
        QuestId(training.portraitCardTrainingContainer, "train_card_holder");
        training.LevelUpButtonAdapter._QuestId = "consume_button";

        // The parts: a scroller of rows of two, and a part's detail in a scroller of all the parts.
        TwoPartsViewTemplate row = Scroller<TwoPartsDataProvider, TwoPartsViewTemplate>(crew.partsFramePrefab.scroller, "partsRow");
        row.bounds.enabled = false;
        foreach (PartsController controller in new[] { row.partsControllerA, row.partsControllerB })
        {
            controller.gameObject.AddComponent<CardClickReporter>();
            controller.gameObject.AddComponent<BoxCollider>();
        }
        Scroller<PartsDataProvider, PartDetailViewTemplate>(crew.partDetailFramePrefab.scroller, "partDetail").bounds.enabled = false;

        // Evolving: the cards are shown in detail (a card widget's source); the confirm frame plays its cutscene once the
        // evolved card's tween has finished, and sweeps the card it came from.
        CardInstanceWidgetSource widget = EngineLoop.CreatePrefab("cardWidget", typeof(CardInstanceWidgetSource),
            typeof(DetailCardController)).GetComponent<CardInstanceWidgetSource>();
        widget.CardController = widget.GetComponent<DetailCardController>();
        // A trade-in is drawn over the confirm frame in a panel of its own.
        GameObject ingredient = EngineLoop.CreatePrefab("ingredient", typeof(RecipeIngredientFrame), typeof(UIPanel));
        CardEvolvePerformFrame evolve = crew.evolveFramePrefab;
        CrewEvolveInterstitialFrame interstitial = crew.evolveInterstitialFramePrefab;
        CrewEvolveConfirmFrame confirm = crew.evolveConfirmFramePrefab = EngineLoop.CreatePrefab("evolveConfirmFrame",
            typeof(CrewEvolveConfirmFrame), typeof(UICutscenePlayer), typeof(VisibilityListSwitch)).GetComponent<CrewEvolveConfirmFrame>();
        confirm.gameObject.AddComponent<UIPanel>();
        // Once the card is promoted its cost and its cancel and evolve buttons go, leaving continue.
        confirm.GetComponent<VisibilityListSwitch>()._List.AddRange(new[] { confirm.CancelButtonWidget.gameObject,
            confirm.EvolveButtonWidget.gameObject, confirm.CostWidget.gameObject });
        foreach (CardInstanceWidgetAdapter adapter in new[] { evolve.subjectCardWidget, evolve.targetCardWidget, confirm.sourceCardAdapter,
            confirm.targetCardAdapter, interstitial.EvolveFromCardWidget, interstitial.EvolveToCardWidget })
        {
            adapter.OriginPrefab = widget.transform;
        }
        confirm.ingredientPrefab = ingredient.transform;
        confirm._EvolveCardPositionTween.onFinished.Add(new EventDelegate(confirm, "PromotionEffectDone"));
        confirm._EvolveCardPositionTween.enabled = false;
        confirm._EvolveCardScaleTween.enabled = false;
        confirm.sourceCardAdapter.gameObject.AddComponent<SweepingPanel>()._SweepTween = Sweep(confirm.sourceCardAdapter.gameObject);

        crew.sellItemFramePrefab.crewCardPrefab = card.transform;
        crew.sellItemFramePrefab.partsCardPrefab = part.transform;
    }

    /// <summary>The squad's slots, each holding a card and taking dropped cards, in its grid inside its drag source.</summary>
    private static void Slots(UIGrid grid, DragDropSource dragSource, int count)
    {
        grid.transform.parent = dragSource.transform;
        for (int i = 0; i < count; i++)
        {
            EngineLoop.CreatePrefab("slot", typeof(FixedCardContainer), typeof(DropFrame), typeof(BoxCollider)).transform.parent = grid.transform;
        }
    }

    /// <summary>A scroller's data provider and the prefab of its views (the template, with those components).</summary>
    private static T Scroller<TProvider, T>(EfficientScroller scroller, string name, params Type[] components)
        where TProvider : ScrollerDataProvider where T : ScrollerViewTemplate
    {
        scroller.dataProvider = scroller.gameObject.AddComponent<TProvider>();
        T view = EngineLoop.CreatePrefab(name, components.Prepend(typeof(T)).ToArray()).GetComponent<T>();
        scroller.viewTemplatePrefab = view;
        return view;
    }

    /// <summary>A sweep's tween, on a child of the panel.</summary>
    private static UITweener Sweep(GameObject panel)
    {
        GameObject sweep = EngineLoop.CreatePrefab("sweep", typeof(TweenAlpha));
        sweep.transform.parent = panel.transform;
        return sweep.GetComponent<TweenAlpha>();
    }

    /// <summary>The leaderboard's screen: each of its two boards is a scroller of rows.</summary>
    private static void Leaderboard(GameObject go)
    {
        LeaderboardMainFrame frame = EngineLoop.CreatePrefab("LeaderboardMainFrame", typeof(LeaderboardMainFrame)).GetComponent<LeaderboardMainFrame>();
        foreach (EfficientScroller board in new[] { frame.tierScroller, frame.topScroller })
        {
            Scroller<LeaderboardRowDataProvider, LeaderboardRowViewTemplate>(board, "row");
        }
        go.GetComponent<LeaderboardSceneManager>().mainFramePrefab = frame;
    }

    /// <summary>
    /// The scene's speech bubbles and flying texts, each built from its prefab: a bubble types its text into its label,
    /// the others show theirs through a LabelHandle (the bonus and menu texts fly in and leave); the instruction banner pops
    /// in with a scale tween.
    /// </summary>
    private static void TextFX()
    {
        Add(typeof(TextFXManager), go =>
        {
            TextFXManager fx = go.GetComponent<TextFXManager>();
            fx.dialogBubblePrefab = EngineLoop.CreatePrefab("DialogBubble", typeof(TextDialogFrame));
            fx.onboardingTextPrefab = EngineLoop.CreatePrefab("OnboardingText", typeof(LabelHandle));
            fx.bonusTextPrefab = FlyingText("BonusText", true);
            fx.menuTextPrefab = FlyingText("MenuText", true);
            fx.instructionTextPrefab = EngineLoop.CreatePrefab("InstructionText", typeof(LabelHandle));
            fx.instructionTextPrefab.GetComponent<LabelHandle>().label.gameObject.AddComponent<TweenScale>();
        });
    }

    /// <summary>
    /// A screen group whose manager builds its frames as its own children: the manager's object is its SceneContainer,
    /// hidden once the manager has woken, so those frames hide with the group.
    /// </summary>
    private static void FrameGroup(Type manager, Action<GameObject> setup)
    {
        Add(manager, go =>
        {
            ((ISceneManager)go.GetComponent(manager)).SceneContainer = go;
            setup(go);
        }).SetActive(false);
    }

    /// <summary>
    /// A screen group: its screens are inside its SceneContainer, which is hidden until MainSceneManager
    /// swaps the group in.
    /// </summary>
    private static void ScreenGroup(Type manager, Action<GameObject> setup)
    {
        Add(manager, go =>
        {
            GameObject container = ((ISceneManager)go.GetComponent(manager)).SceneContainer;
            foreach (Transform screen in go.transform.Cast<Transform>().ToArray())
            {
                if (screen != container.transform)
                {
                    screen.parent = container.transform;
                }
            }
            container.SetActive(false);
            setup?.Invoke(go);
        });
    }
}
