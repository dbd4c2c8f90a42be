using System;
using Cytera.Core;

/// <summary>
/// Unit-test preset: a fresh player data version, an empty local player, no saving and no network.
/// </summary>
public class ConfigUnitTest : IConfigFile
{
	public override void Execute()
	{
		// Set Player Data Version to unit test
		Configure.Set(ConfigConstants.PLAYER_DATA_VERSION,					"test." + GameConstants.RANDOM.Next());
		
		// Enable players read locally
		Configure.Set(ConfigConstants.PLAYER_JSON_FILE,    					"emptyPlayerJson");
		// Without this flag the PLAYER_JSON_FILE setting above is not used.
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,				true);
		
		// Mark this as unit testing for the ADT harness
		Configure.Set(ConfigConstants.UNIT_TESTING,							true);
		
		// Disable saving
		Configure.Set(ConfigConstants.SUPRESS_SAVE,							true);
		
		// Disable network operations
		Configure.Set(ConfigConstants.NETWORK_MODE,							false);
	}
}
