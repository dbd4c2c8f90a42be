/*
 * Scene state for choosing a chapter within one mission location. EnterState initializes the world
 * bank, fixes the title bar according to the screen it came from, and builds one pack frame per
 * chapter in the pack grid. It then reparents the location object above that grid, resets its
 * position and shows it. The back button queues a switch to the world select context for the same
 * location.
 */
using Cytera.Mobile;
using Cytera.Kelowna.Common.MDE;
using UnityEngine;
using Cytera.Core;

public class MissionChapterSelectContext : BaseMissionContext
{
	private MissionLocationInstance _missionWorld;
	/// <summary>
	/// The chapter that starts with drag focus; when it is null, EnterState sets it to the first
	/// chapter returned.
	/// </summary>
	private MissionChapterInstance _focusPack;
	
	public MissionChapterSelectContext(MissionLocationInstance missionWorld, MissionChapterInstance focusPack = null)
	{
		_missionWorld = missionWorld;
		_focusPack = focusPack;
	}

	public override SceneContextId ContextId { get { return SceneContextId.MissionChooser; } }

	public override void EnterState (SceneContextId previousContext)
	{
		base.EnterState(previousContext);
		MissionSceneManager.Instance.worldBank.Initialize();
		// Titlebar
		if (previousContext == SceneContextId.WorldChooser){
			TitleBar.Push(GameManager.TextManager.GetText("MISSION_TITLE_EVENT_SELECT", "MissionName", _missionWorld.Title));
		}
		else if (previousContext == SceneContextId.MissionLauncher)
		{
			TitleBar.Pop();
		}
		else
		{
			GameLog.Log("MissionChapterSelectContext: Unrecognized previous context: " + previousContext);
			TitleBar.ClearAll();
			TitleBar.Push(_missionWorld.Title);
			TitleBar.Push(GameManager.TextManager.GetText("MISSION_TITLE_EVENT_SELECT", "MissionName", _missionWorld.Title));
		}
		GameObject world = MissionSceneManager.Instance.worldBank.GetObject(_missionWorld);
		world.GetComponent<MissionLocationOuterFrame>().ShowChapters(false);

		// Display/populate
		MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.eventSelectContainer);
		HintBar.SetText(GameManager.TextManager.GetText("MISSION_HINT_EVENT_SELECT"));

		GameObject itemFrame = (GameObject)Resources.Load("Missions/MissionPackFrame");
		foreach(MissionChapterInstance pack in _missionWorld.GetChapters())
		{
			// Only the first iteration can assign here, so when no focus is given the first
			// chapter gets drag focus.
			if (_focusPack == null)	_focusPack = pack;

			GameObject missionItem = NGUITools.AddChild(MissionSceneManager.Instance.eventPackGrid.gameObject, itemFrame);
			MissionSceneManager.Instance.activePrefabs.Add(missionItem);
			missionItem.transform.localScale = Vector3.one;
			MissionPackFrame frame = missionItem.GetComponentInChildren<MissionPackFrame>();
			frame.missionPack = pack;
			frame.dragFocus = _focusPack == pack;
		}
		MissionSceneManager.Instance.eventPackGrid.Reposition();
		MissionSceneManager.Instance.RemoveBurstlyBunner();
		// Reparent the world and reposition
		world.transform.parent = MissionSceneManager.Instance.eventPackGrid.transform.parent.parent;
		world.transform.position = Vector3.zero;
		WorldBackgroundEffect bgEffect = world.GetComponent<WorldBackgroundEffect>();
		if (bgEffect != null) bgEffect.SetScreenScale();
		world.SetActive(true);
	}

	public override bool HandleBackButton ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(_missionWorld), false));
		return true;
	}
}
