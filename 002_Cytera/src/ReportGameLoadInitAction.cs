/*
 * Sends one INFO-level StartLoad report through the persistence service once the platform step is
 * declared done, then completes without waiting for a reply.
 */
using System.Collections.Generic;
using Cytera.Core;

public class ReportGameLoadInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_REPORT_GAME_LOAD";

	public ReportGameLoadInitAction()
	{
		AddDependency(InitializePlatformAction.ACTION_ID);
	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        LimitedReportingObject reporting = new LimitedReportingObject(ServerLogLevel.INFO, new string[] { "ReportType", "StartLoad" });
        List<BaseReportingObject> _adjustmentReports = new List<BaseReportingObject>();
        _adjustmentReports.Add(reporting);
        // The list wraps the single report because SendClientLogging takes a list of
        // BaseReportingObject.
        ServiceLocator.GetService<IPersistenceService>(true).SendClientLogging(_adjustmentReports, true);
        CompleteAction();
    }
}
