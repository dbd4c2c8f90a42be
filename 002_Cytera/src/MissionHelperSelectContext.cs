/*
 * Mission context for the helper-select screen. It holds the mission it was built with and reports
 * ContextId MissionHelperSelect.
 */
using UnityEngine;
using Cytera.Core;

public class MissionHelperSelectContext : BaseMissionContext
{
	private MissionOperationInstance _missionEvent;
	
	public MissionHelperSelectContext (MissionOperationInstance missionEvent)
	{
		_missionEvent = missionEvent;
	}
	
	public override SceneContextId ContextId
	{
		get
		{
			return SceneContextId.MissionHelperSelect;
		}
	}
}
