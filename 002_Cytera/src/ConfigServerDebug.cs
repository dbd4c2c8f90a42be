/*
 * Silences every log channel, then listens to a fixed set of channels and turns transaction
 * debugging on and onboarding off.
 */
using Cytera.Core;

public class ConfigServerDebug : IConfigFile
{
	public override void Execute()
	{
		// IgnoreAll comes first, so the Listen calls after it decide which channels stay on.
		GameLog.IgnoreAll();
		GameLog.Listen(new string[]{GameLog.KEY_DEFAULT, GameLog.KEY_SYSTEM, GameLog.KEY_DEFAULT, GameLog.KEY_RESOURCES, GameLog.KEY_INTEGRATION, GameLog.KEY_NETWORKING});
		GameLog.Listen(new string[]{GameLog.KEY_TRANSACTIONS, GameLog.KEY_LOADING, GameLog.KEY_INSTRUMENTATION});

		Configure.Set(ConfigConstants.DEBUG_TRANSACTIONS,					true);
		
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,            false);
	}
}
