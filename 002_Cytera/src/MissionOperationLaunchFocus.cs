using UnityEngine;

/// <summary>
/// Sets the focus for the missionEventLaunchFrame to use when setting up 
/// the frame data
/// </summary>
public class MissionOperationLaunchFocus : MonoBehaviour 
{
	MissionOperationInstance mFocusEvent;

	// Method to set the focus based on the given mission operation
	public void SetFocus(MissionOperationInstance focusEvent)
	{
		mFocusEvent = focusEvent;
	}

	// Method to set the focus based on the given index in the event container
	public void SetFocus(int index)
	{
		Transform parent = MissionSceneManager.Instance.eventLaunchGrid.transform;

		// Make sure to not try to select something outside the bounds of the
		// children
		if ((parent.childCount <= index) || (index < 0))
		{
			return;
		}

		MissionEventLaunchFrame childLaunchFrame = parent.GetChild(index).GetComponent<MissionEventLaunchFrame>();
		mFocusEvent = childLaunchFrame.missionEvent;
	}

	public void SetFocusLabel()
	{
		TitleBar.Set(mFocusEvent.Title);
	}
}
