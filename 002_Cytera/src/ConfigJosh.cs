/*
 * Listens to two log channels and sets the editor client version.
 */
using Cytera.Core;

public class ConfigJosh : IConfigFile
{
	public override void Execute()
	{
		GameLog.Listen(new string[]{"RESOURCES", "NETWORKING"});
		
		Configure.Set(ConfigConstants.EDITOR_CLIENT_VERSION,	"1.3.0");
	}
}
