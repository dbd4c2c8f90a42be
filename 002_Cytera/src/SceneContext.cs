/// <summary>
/// One UI state of the game. The SceneContextManager loads SceneName when it differs from the
/// loaded scene (GameConstants.SCENE_ANY keeps the current one), calls LeaveState on the old context
/// and EnterState on the new one, and asks the current context first when the back button is
/// pressed.
/// </summary>
public abstract class SceneContext
{
    public enum SceneContextId
    {
        None,
        Crawl,
        Restart,
        Cheats,
        Settings,
        FriendsMain,
        GenericBackButtonHud,
        GenericBottomHud,
        ModalDialogNoBack,
        WorldChooser,
        MissionChooser,
        MissionLauncher,
        MissionLaunchRouter,
        MissionLaunchTeam,
        MissionHelperChoose,
        MissionHelperSelect,
        HelperChooser,
        BattleScene,
        Crew,
        CrewCrates,
        CrewParts,
        CrewPartsSingleCard,
        CrewSell,
        CrewSingleCard,
        CrewTrain,
        CrewEvolve,
        CrewEvolveConfirm,
        CrewEvolveInterstitial,
        LevelUp,
        Shop,
        ShopConfirm,
        ShopDisplay,
        PVPMain,
        PVPShieldSelect,
        PVPCrateConfirm,
        PVPCrateOpen,
        LeaderboardMain
    }

    public abstract SceneContextId ContextId { get; }

    public abstract string SceneName { get; }

    /// <summary>
    /// The screen group this context shows; the SceneContextManager swaps it in before EnterState.
    /// </summary>
    public virtual ISceneManager SceneManager
    {
        get { return null; }
    }

    /// <summary>
    /// Shown while the context's scene loads.
    /// </summary>
    public virtual bool ShowLoadingIndicator
    {
        get { return false; }
    }

    public virtual bool ShowLoadingScreenToTheEnd
    {
        get { return false; }
    }

    public virtual void EnterState(SceneContextId previousContext)
    {
    }

    public virtual void LeaveState(SceneContextId nextContext)
    {
    }

    /// <summary>
    /// Returns true when the context handled the back button itself; false lets the
    /// SceneContextManager return to the previous context.
    /// </summary>
    public virtual bool HandleBackButton()
    {
        return false;
    }

    public virtual void HandleHintButton()
    {
    }

    /// <summary>
    /// Name of the music to play in this context; null keeps the music that is playing.
    /// </summary>
    public virtual string GetSceneMusic()
    {
        return null;
    }

    /// <summary>
    /// Extra detail for the crash breadcrumb left on each context change.
    /// </summary>
    public virtual string BreadcrumbParam()
    {
        return string.Empty;
    }
}
