/*
 * Scene manager for the mission screens, reachable through the static Instance, which DoAwake sets
 * and OnDestroy clears. It tracks the screen containers so ClearScreens can park and hide them
 * all, creates the operation controller on first use and adds it to that list, and destroys every
 * registered prefab when screens are cleared. When the world grid centres on a child,
 * OnWorldCentered finds that child's index, shows the mission message of the day for special
 * worlds, and queues a PanelCenteredEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionSceneManager : ISceneManager
{
	public MissionWorldBank worldBank;

	public GameObject worldSelectContainer;

	public UIPanel worldDraggablePanel;
	public UICenterOnChild centering;
	public UIScrollView worldScrollView;
	public UIGrid worldGrid;
	public GameObject eventSelectContainer;
	public UIGrid eventPackGrid;
	public GameObject eventLaunchContainer;
	public UIGrid eventLaunchGrid;
	public UIScrollView eventLaunchDragPanel;
	public MissionOperationLaunchFocus missionOperationLaunchFocus;
    public ScrollingNavigationDots navigationDots;
    public UnityEngine.Color specialMissionColor;
	public MissionOperationController operationContainerPrefab;

	private List<UnityEngine.GameObject> _containers;

    private static MissionSceneManager _instance = null;

	public List<GameObject> activePrefabs = new List<GameObject>();
	private MissionOperationController _operationContainer;

	public static MissionSceneManager Instance
	{
		get 
		{
			return _instance;
		}
	}

	public MissionOperationController OperationContainer
	{
		get
		{
			// Created on first access as a child of this object and added to _containers, so later
			// ClearScreens calls hide it too.
			if (_operationContainer == null)
			{
				GameObject operationContainer = NGUITools.AddChild(gameObject, operationContainerPrefab.gameObject);
				_operationContainer = operationContainer.GetComponent<MissionOperationController>();
				_containers.Add(_operationContainer.gameObject);
			}

			return _operationContainer;
		}
	}

	protected override void DoAwake()
	{
		_instance = this;

		_containers = new List<GameObject>()
		              { 
						  worldSelectContainer, eventSelectContainer, eventLaunchContainer };
		if (worldGrid != null)
		{
            worldGrid.GetComponent<UICenterOnChild>().onStartSpring = OnWorldCentered;
		}
	}

	void OnDestroy()
	{
        _instance = null;

        RemoveBurstlyBunner();
	}

    public static bool firstTime = true;

	public void FocusOnEventLaunch(int index)
	{
		OperationContainer.grid.Reposition();
		// The grid is repositioned first, and the coroutine waits one frame before reading child
		// positions.
		StartCoroutine(RecenterEventGrid(index));
	}

	IEnumerator RecenterEventGrid(int selectedIndex)
	{
		yield return null;

        Transform gridTransform = OperationContainer.grid.transform;
        // An out-of-range index does nothing.
        if (selectedIndex < 0 || selectedIndex >= gridTransform.childCount)
		{
			yield break;
		}           

        Transform selectedChild = gridTransform.GetChild(selectedIndex);
        // Shifts the scroll view by the negative of the selected child's world position.
        OperationContainer.scrollView.MoveAbsolute(selectedChild.position * -1.0f);
    }

	public void ActivateScreen(GameObject screen)
	{
		screen.transform.localPosition = Vector3.zero;
		NGUITools.SetActive(screen, true);
	}

	public void ClearScreens()
	{
		// Containers are parked off-screen at y 2000 before being deactivated.
		Vector3 position = new Vector3(0, 2000, 0);
		foreach (GameObject container in _containers)
		{
			container.transform.localPosition = position;
		}

		foreach (GameObject prefab in activePrefabs)
		{
			NGUITools.Destroy(prefab);
		}
		activePrefabs.Clear();

		foreach (GameObject container in _containers)
		{
			NGUITools.SetActive(container, false);
		}
	}

	public void RemoveBurstlyBunner() {
		
	}

	public void OnWorldCentered()
	{
        GameObject centered = worldGrid.GetComponent<UICenterOnChild>().centeredObject;

        // Linear search for the centred child's index. No event is queued if no child matches.
        for (int i = 0; i < worldGrid.transform.childCount; ++i) {
            if (worldGrid.transform.GetChild(i).gameObject == centered) {

                if (worldBank.IsSpecialWorld(i)) {
                    GameManager.Player.MOTDManager().ShowMOTD( MOTDType.Mission );
                }
                GameManager.EventManager.QueueEvent(new PanelCenteredEvent(i));
                break;
            }
        }
	}
}
