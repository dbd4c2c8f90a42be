/*
 * Fills a grid with one MissionEventFrame per operation of an assigned chapter. Start rejects a
 * missing chapter and sets dirty, and the next Update builds the cells once. Each cell is
 * registered in the scene manager's activePrefabs so that ClearScreens can destroy it. Each cell
 * also gets a running index for its number and a quest-notification component keyed by the
 * operation's Id.
 */
using System;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using UnityEngine;

public class MissionPackFrame : MonoBehaviour
{
	public MissionChapterInstance missionPack;
	public GameObject endlessModeContainer;
	public UIGrid eventGridContainer;
	public UIDragScrollView dragPanelContents;

	public bool dragFocus = false;
	private Vector3 startDragPosition;
	public bool dirty = false;

	void Start()
	{
		if (missionPack == null)
		{
			throw new ApplicationException("No pack specified in MissionPackFrame");
		}

		dirty = true;
	}
	
	void Update()
	{
		if (dirty)
		{
			dirty = false;
			SetupEvents();
		}
	}

	private void SetupEvents()
	{
		int i = 0;
		foreach (MissionOperationInstance missionEvent in missionPack.GetEvents())
		{
			UnityEngine.Object prefab = Resources.Load("Missions/MissionEventFrame");
			GameObject container = NGUITools.AddChild(eventGridContainer.gameObject, (GameObject) prefab);
			MissionSceneManager.Instance.activePrefabs.Add(container);

			MissionEventFrame eventInstance = container.GetComponentInChildren<MissionEventFrame>();
			eventInstance.missionEvent = missionEvent;
			eventInstance.index = i++;

			AvailableForQuests questComp = container.AddComponent<AvailableForQuests>();
			questComp.uniqueId = "event_button_" + missionEvent.Id;
			questComp.ForceNotification();
		}

		// Reposition lays out all of the new cells after the loop.
		eventGridContainer.Reposition();
	}
}
