/*
 * Shows the chosen helper's card in detail and starts the mission with that helper. Activate
 * replaces the container's children with one detail card with its modal background hidden, then
 * binds the start button. A click assigns the helper and routes to mission launch, disabling this
 * component until the launch router calls ResetUIState.
 */
using UnityEngine;

public class MissionHelperChooseFrame : InitDependentMonoBehavior
{
	public Transform CardPrefab;
	public UIPanel CardPanel;
	public GameObject CardContainer;
	public ButtonWidgetAdapter _StartButtonAdapter;

	private IMissionHelper _helper;
	private MissionOperationInstance _missionEvent;

	public void Activate(IMissionHelper helper, MissionOperationInstance missionEvent)
	{
		_helper = helper;
		_missionEvent = missionEvent;

		// The container is cleared first, so repeated activations leave exactly one card.
		CardContainer.transform.DestroyAllChildren();

		GameObject card = NGUITools.AddChild(CardContainer.gameObject, CardPrefab.gameObject);
		DetailCardController cardController = card.GetComponent<DetailCardController>();
		cardController.model = helper.GetHelperCard();
		cardController.modalBackground.gameObject.SetActive(false);

		_StartButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(HandleMissionClick);
	}

	private void HandleMissionClick()
	{
		// The enabled flag acts as a re-entry guard: a second click before ResetUIState runs is
		// ignored, and so is any click while the mission is locked.
		if (enabled && !_missionEvent.IsLocked(true))
		{
			enabled = false;
			_missionEvent.AssignHelper(_helper);
			GameManager.EventManager.QueueEvent(
				new ChangeUIStateEvent(new MissionLaunchRouterContext(_missionEvent, ResetUIState)));
		}
	}

	/// <summary>
	/// This is given as the callback to MissionLaunchRouterContext and turns clicks back on.
	/// </summary>
	private void ResetUIState()
	{
		enabled = true;
	}
}
