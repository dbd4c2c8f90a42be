/*
 * UI state for training one crew card. On entry it subscribes to button, card-click and card-hold
 * events. If the card is maxed out it queues a switch to the single-card view; otherwise it sets
 * the title and opens the training frame with the card and any preselected consumables. Clicks on
 * the two-up panel and holds on cards are forwarded to the training frame. The show-all button
 * leads to the parts state. Back returns to the single-card view, and leaving detaches the three
 * listeners, then resets and hides the frame.
 */
using Cytera.Core;
using System.Collections.Generic;
using UnityEngine;


public class CrewTrainState : BaseCrewContext
{
	private readonly PlayerCardInstance _cardToTrain;
	private readonly List<ITrainingConsumable> _selectedItems;
	
	/// <summary>
	/// selectedItems may be null; it is passed unchanged to TrainingFrame.Activate.
	/// </summary>
	public CrewTrainState(PlayerCardInstance card, List<ITrainingConsumable> selectedItems = null)
	{
		_cardToTrain = card;
		_selectedItems = selectedItems;
	}

	public override SceneContextId ContextId
	{
		get { return SceneContextId.CrewTrain; }
	}

	public override void EnterState(SceneContextId previousContext)
	{
		base.EnterState(previousContext);
		
		GameManager.AddListener<ButtonClickedEvent>(HandleButtonClicked);
		GameManager.AddListener<CardClickedEvent>(HandleCardClicked);
		GameManager.AddListener<CardHoldEvent>(HandleCardHold);

		// Listeners are already registered by this point, so they are attached even when the state
		// immediately queues a move to the single-card view.
		if(_cardToTrain.IsMaxedOut())
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(_cardToTrain), false));
		}
		else
		{
			// The localized title and the card name are joined with a space, giving text such as
			// "<train title> <card name>".
			TitleBar.SetText(GameManager.TextManager.GetText("SQ_TRAIN_TITLE", true) + " " + _cardToTrain.GetName());
			CrewSceneManager.Instance.TrainingFrame.gameObject.SetActive(true);
			CrewSceneManager.Instance.TrainingFrame.Activate(_cardToTrain, _selectedItems);
		}
	}

	public override string BreadcrumbParam()
	{
		// A null card yields an empty breadcrumb parameter rather than a prototype id.
		return _cardToTrain == null ? string.Empty : _cardToTrain.GetPrototypeId();
	}

	/// <summary>
	/// Returns false on every path, including after queuing the parts state.
	/// </summary>
	public bool HandleButtonClicked(ButtonClickedEvent e)
	{
		// Clicks from any panel other than the crew panel are ignored.
		if (e.PanelId != AnimatableUIPanel.CrewPanel)
		{
			return false; 
		}

		if (e.ButtonName == "b_MaterialShowAll")
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsState(_cardToTrain), false));
		}

		return false;
	}

	public override void LeaveState(SceneContextId nextContext)
	{
		GameManager.DetachListener<CardClickedEvent>(HandleCardClicked);
		GameManager.DetachListener<CardHoldEvent>(HandleCardHold);
		GameManager.DetachListener<ButtonClickedEvent>(HandleButtonClicked);
		// The frame is reset before it is hidden, so the next Activate starts from cleared data.
		CrewSceneManager.Instance.TrainingFrame.ResetData();
		CrewSceneManager.Instance.TrainingFrame.gameObject.SetActive(false);
	}

	public override bool HandleBackButton()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(_cardToTrain), false));
		return true;
	}

	public override void HandleHintButton()
	{
		HintTutorialDialog dialog = GameManager.DialogManager.ForceDialog<HintTutorialDialog>();
		dialog.SetupDialog("HINT_SCREEN_TRAINING_TITLE", "HINT_SCREEN_TRAINING_BODY", "training");
	}

	private static bool HandleCardHold(CardHoldEvent evt)
	{
		// Each lookup checks the held object first and then its children. When both controllers
		// are found, the portrait card wins.
		PartsController partController = GetPartController(evt.TargetCard);
		PortraitCardController cardController = GetCardController(evt.TargetCard);

		if (cardController != null)
		{
			CrewSceneManager.Instance.TrainingFrame.DisplayDetailFrame(cardController);
		}
		else if(partController != null)
		{
			CrewSceneManager.Instance.TrainingFrame.DisplayDetailFrame(partController);
		}

		return false;
	}

	private static PartsController GetPartController(GameObject targetCard)
	{
		return (targetCard.GetComponent<PartsController>() ?? targetCard.gameObject.GetComponentInChildren<PartsController>());
	}

	private static PortraitCardController GetCardController(GameObject targetCard)
	{
		return (targetCard.GetComponent<PortraitCardController>() ?? targetCard.gameObject.GetComponentInChildren<PortraitCardController>());
	}

	/// <summary>
	/// Only clicks from the two-up container are forwarded. The controller must sit on the clicked
	/// object itself, whereas hold handling also searches children.
	/// </summary>
	private static bool HandleCardClicked(CardClickedEvent evt)
	{
		if (evt.PanelId == AnimatableUIPanel.TwoUpCardContainer)
		{
			CardDisplayController cardDisplay = evt.ClickedCard.GetComponent<CardDisplayController>();

			if (cardDisplay != null)
			{
				CrewSceneManager.Instance.TrainingFrame.ClickedCard(cardDisplay);
			}
		}

		return false;
	}
}
