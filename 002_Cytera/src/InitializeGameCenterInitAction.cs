/*
 * Registers and initializes an IGameCenterService after declaring dependencies on world, player,
 * resource, localization, wanderers, Android resource and age-gate steps. With GAME_CENTER on and
 * an unrestricted account a GameCenterService is used; otherwise a NullGameCenterService takes its
 * place, so one of the two is registered and initialized on every run.
 */
using UnityEngine;
using Cytera.Core;

public class InitializeGameCenterInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INIT_GAME_CENTER";

    public InitializeGameCenterInitAction()
    {
        AddDependency(ProcessWorldInitAction.ACTION_ID);
        AddDependency(ProcessPlayerInitAction.ACTION_ID);
        AddDependency(InitializeResourceServiceInitAction.ACTION_ID);
        AddDependency(ProcessLocalizationInitAction.ACTION_ID);
        AddDependency(AcquireWanderersInitAction.ACTION_ID);
        AddDependency(TestAndroidResourcesInitAction.ACTION_ID);
        AddDependency(InitializeAgeGateManagerAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        // IsRestrictedAccount is evaluated only when GAME_CENTER is true, because &&
        // short-circuits.
        if (Configure.GetBool("GAME_CENTER", false) &&
            !ServiceLocator.GetService<IPlatformService>(true).IsRestrictedAccount())
        {
            IGameCenterService gamecenter = new GameCenterService();
            ServiceLocator.Register<IGameCenterService>(gamecenter);
            gamecenter.Init();
        }
        else
        {
            IGameCenterService gamecenter = new NullGameCenterService();
            ServiceLocator.Register<IGameCenterService>(gamecenter);
            gamecenter.Init();
        }

        // CompleteAction runs right after Init returns; no callback is awaited.
        // ELVOFENAnalyticsInitResumeAction depends on this step.
        CompleteAction();
    }

}
