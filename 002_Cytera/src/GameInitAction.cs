/*
 * Base for timed startup steps: when ReportTiming is true, the constructor hooks delegates that
 * log a breadcrumb and start a timer keyed by ActionId before execution, then stop that timer and
 * report it against the overridable threshold and log key after completion.
 */
using UnityEngine;

public abstract class GameInitAction : Cytera.Core.DependencyAction
{
	public GameInitAction()
		: base()
	{
		if(ReportTiming)
		{
			BeforeExecute = new Cytera.Core.DepedencyActionDelegate(HandleBeforeExecute);
			AfterComplete = new Cytera.Core.DepedencyActionDelegate(HandleAfterComplete);
		}
	}

	public virtual bool ReportTiming
	{
		get
		{
			return true;
		}
	}

	public virtual string InstrumentationThreshold
	{
		get
		{
			return "LOAD_TIMES_THRESHOLD";
		}
	}

	public virtual string InstrumentationLogKey
	{
		get
		{
			return "GAME_LOAD";
		}
	}

	protected void HandleBeforeExecute()
	{
		CrittercismHelper.LogBreadcrumb(ActionId);
		GameManager.InstrumentationManager.StartTimer(ActionId);
	}

	protected void HandleAfterComplete()
	{
		GameManager.InstrumentationManager.StopAndReportTimer(ActionId, InstrumentationThreshold, InstrumentationLogKey, ActionId);
	}
}
