/*
 * Queues a PlayerInfoATransaction on the transaction manager and completes without waiting for it
 * to be sent. It depends on InitializeManagersInitAction, which activates the transaction manager
 * this step queues onto.
 */
using Cytera.Core;

public class ProcessAnalyticsInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_PROCESS_ANALYTICS";

	public ProcessAnalyticsInitAction()
    {
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(ProcessPlayerInitAction.ACTION_ID);
		AddDependency(InitializeManagersInitAction.ACTION_ID);
    }

    public override bool ReportTiming { get { return false; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        PlayerInfoATransaction transaction = new PlayerInfoATransaction();
        GameManager.TransactionManager.QueueTransaction(transaction);
        CompleteAction();
    }

}
