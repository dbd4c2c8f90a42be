/*
 * Restart variant of the shared connection-test action with no added dependencies. The
 * transaction-flush step depends on it.
 */
using Cytera.Core;

public class TestConnectionRestartAction : CommonTestConnectionAction
{
	public const string ACTION_ID = "RESTART_ACTION_TEST_CONNECTION";

	public TestConnectionRestartAction() : base()
	{
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
