/*
 * Abstract mission instance: subclasses supply the mastery level and text, and may set the
 * protected completion transaction and rewards, which the getters return as null until set.
 */
using Cytera.Core;

public abstract class IMissionInstance
{
	// Instance member variables
	protected IPlayerTransaction _completeTransaction = null;
	protected MissionRewards _missionRewards = null;

	// Abstract methods
	public abstract int GetMasteryLevel();
	public abstract string GetMissionText();

	protected IMissionInstance()
	{
	}

	public IPlayerTransaction GetCompleteTransaction()
	{
		return _completeTransaction;
	}

	public MissionRewards GetMissionRewards()
	{
		return _missionRewards;
	}
}
