/*
 * Scene state for launching operations in one chapter. EnterState focuses the chosen operation,
 * builds the title bar and activates the launch screen. It rebuilds the launch grid with one frame
 * per operation in the focused operation's chapter, scrolls to the focused row, then moves the
 * location object under the launch container and shows it. Each frame's easy button gets the quest
 * id operation id plus "_easy_button", the form the tutorial scripts look up.
 */
using Cytera.Mobile;
using Cytera.Kelowna.Common.MDE;
using UnityEngine;
using Cytera.Core;

public class MissionEventLaunchContext : BaseMissionContext
{
	private MissionOperationInstance _focusEvent;
	
	public MissionEventLaunchContext(MissionOperationInstance focusEvent)
	{
		_focusEvent = focusEvent;
	}

	public override SceneContextId ContextId { get { return SceneContextId.MissionLauncher; } }
	
	public override void EnterState (SceneContextId previousContext)
	{
		base.EnterState(previousContext);
		MissionSceneManager.Instance.missionOperationLaunchFocus.SetFocus(_focusEvent);
		// Coming from the chapter chooser, only one entry is pushed; from anywhere else the stack
		// is cleared and rebuilt as location, chapter and launch title.
		if (previousContext == SceneContextId.MissionChooser)
		{
			TitleBar.Push(GameManager.TextManager.GetText("MISSION_TITLE_EVENT_LAUNCH"));
			MissionSceneManager.Instance.missionOperationLaunchFocus.SetFocusLabel();
		}
		else
		{
			TitleBar.ClearAll();
			TitleBar.Push(_focusEvent.ParentChapter.ParentLocation.Title);
			TitleBar.Push(_focusEvent.ParentChapter.Title);
			TitleBar.Push(GameManager.TextManager.GetText("MISSION_TITLE_EVENT_LAUNCH"));
			MissionSceneManager.Instance.missionOperationLaunchFocus.SetFocusLabel();
		}
		MissionSceneManager.Instance.worldBank.Initialize();
		MissionSceneManager.Instance.worldBank.SetFocus(_focusEvent.ParentChapter.ParentLocation);
		
		MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.eventLaunchContainer);
		HintBar.SetText(GameManager.TextManager.GetText("MISSION_HINT_EVENT_LAUNCH"));
		
		// Reset the grid bounds
		MissionSceneManager.Instance.eventLaunchGrid.transform.DestroyAllChildren();
		MissionSceneManager.Instance.eventLaunchDragPanel.ResetPosition();

		GameObject itemFrame = (GameObject)Resources.Load("Missions/MissionEventLaunchFrame");
		int row=0;
		int initialPosition=0;
		foreach(MissionOperationInstance operation in _focusEvent.ParentChapter.GetEvents())
		{
			GameObject missionEvent = NGUITools.AddChild(MissionSceneManager.Instance.eventLaunchGrid.gameObject, itemFrame);
			MissionSceneManager.Instance.activePrefabs.Add(missionEvent);
			// The row comes first and is zero-padded: row 3 of operation "ev1016" becomes
			// "0003_ev1016", so names compare in row order as strings.
			missionEvent.name = string.Format("{0:D4}_{1}", row,operation.Id);
			MissionEventLaunchFrame frame = missionEvent.GetComponentInChildren<MissionEventLaunchFrame>();
			// row++ passes the current index and then advances, so the focused operation's index
			// is row - 1 afterwards; focus on the third operation leaves initialPosition at 2.
			frame.Activate(operation, row++);
			if(_focusEvent == operation)
			{
				initialPosition = row-1;	
			}
			AvailableForQuests avail = frame.easyButton.gameObject.AddComponent<AvailableForQuests>();
			avail.uniqueId = operation.Id + "_easy_button";
			avail.ForceNotification();
		}
		MissionSceneManager.Instance.eventLaunchDragPanel.ResetPosition();
		MissionSceneManager.Instance.FocusOnEventLaunch(initialPosition);
		MissionSceneManager.Instance.RemoveBurstlyBunner();

		// Reparent the location, position it, resize it, and _show_ it.
		GameObject currentScreen = MissionSceneManager.Instance.worldBank.GetObject(_focusEvent.ParentChapter.ParentLocation);
		currentScreen.transform.parent = MissionSceneManager.Instance.eventLaunchContainer.transform;
		currentScreen.transform.localPosition = Vector3.zero;
		currentScreen.GetComponent<MissionLocationOuterFrame>().ShowChapters(false);
		// Because the background can get out of wack after we reparent it, we need to tell it to resize itself
		WorldBackgroundEffect bgEffect = currentScreen.GetComponent<WorldBackgroundEffect>();
		if (bgEffect){
			// After a battle, the location's scale is forced back to one before the background
			// recomputes its screen scale.
			if (previousContext == SceneContextId.BattleScene){
				// Special cleanup after battle
				currentScreen.transform.localScale = Vector3.one;	
			}
			bgEffect.SetScreenScale();
		}
		currentScreen.SetActive(true);
	}
	
	public override bool HandleBackButton ()
	{
		SceneContext newContext = new MissionWorldSelectContext(_focusEvent.ParentChapter.ParentLocation);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(newContext, false));
		return true;
	}
}
