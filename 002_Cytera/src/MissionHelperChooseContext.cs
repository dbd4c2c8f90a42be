/*
 * Mission context for the helper-choose screen. It holds the helper card, helper and mission it
 * was built with, and reports ContextId MissionHelperChoose.
 */
using UnityEngine;
using Cytera.Core;

public class MissionHelperChooseContext : BaseMissionContext
{
	private IMissionHelper _helper;

	private BaseCardInstance _helperCard;

	private MissionOperationInstance _missionEvent;

	public MissionHelperChooseContext (BaseCardInstance helperCard, IMissionHelper helper, MissionOperationInstance missionEvent)
	{
		_helper = helper;
		_helperCard = helperCard;
		_missionEvent = missionEvent;
	}

	public override SceneContextId ContextId
	{
		get
		{
			return SceneContextId.MissionHelperChoose;
		}
	}
}
