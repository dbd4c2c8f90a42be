/*
 * Only calls GameLog.ListenAll with true and sets no configuration keys.
 */
using Cytera.Core;

public class ConfigLogAll : IConfigFile
{
    public override void Execute()
    {
		GameLog.ListenAll(true);
    }
}
