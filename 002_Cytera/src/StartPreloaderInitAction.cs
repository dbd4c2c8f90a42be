/// <summary>
/// Preloader step inheriting CommonPreloaderInitAction; its only declared dependency is the
/// resource service initialization.
/// </summary>
public class StartPreloaderInitAction : CommonPreloaderInitAction
{
    public const string ACTION_ID = "INIT_ACTION_START_PRELOADER";
    public StartPreloaderInitAction()
    {
        AddDependency(InitializeResourceServiceInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
