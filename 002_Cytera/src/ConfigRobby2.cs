/*
 * Sets only the player data version, the device suffix and the local player JSON permission.
 */
using Cytera.Core;

public class ConfigRobby2 : IConfigFile
{
	public override void Execute()
	{
		Configure.Set(ConfigConstants.PLAYER_DATA_VERSION,					"1.0.1x");
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"x2");
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,            	true);
	}
}
