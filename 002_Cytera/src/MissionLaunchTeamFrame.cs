/*
 * Shows the five-slot battle squad before a mission launches. It lets the player reorder cards by
 * dragging within the grid, and opens a detail view when a card is clicked. SetMissionEvent must
 * run before Activate, because AddSquadCard and the click handler read the stored operation. The
 * continue button moves to the launch router. While the helper's card is shown in detail, change
 * and keep buttons appear: change opens the helper chooser and keep closes the detail view.
 * ClearAll detaches the click listener and removes drag leftovers.
 */
using Future;
using Cytera.Core;
using Cytera.MobileNetwork;
using UnityEngine;

public class MissionLaunchTeamFrame : DragCardParentFrame
{
	public ButtonWidgetAdapter continueButtonWidgetAdapter;

	public ButtonWidgetAdapter changeButtonWidgetAdapter;

	public ButtonWidgetAdapter keepButtonWidgetAdapter;

	public UIGrid missionGrid;

	public DragDropSource missionDragSource;

	public Transform crewCardPrefab;

	public HighlightedRewardFrame detailCardFrame;

	public GameObject helperDecor;

	private MissionOperationInstance operation;

	/// <summary>
	/// Guards the continue button so repeated clicks queue at most one state change. It is reset by
	/// Start and SetMissionEvent.
	/// </summary>
	private bool _continueButtonActive = true;

	private void Start()
	{
		_continueButtonActive = true;
		continueButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(HandleContinueButton));
		changeButtonWidgetAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(HandleChangeButton));
		// The change and keep panels are raised to depth 250 so they draw in front of the detail
		// card. Both start hidden.
		changeButtonWidgetAdapter.CreatedObject.GetComponent<UIPanel>().depth = 250;
		HideDetailButtons();
		keepButtonWidgetAdapter.SetHandler(new GenericClickHandler(HandleKeepButton));
		keepButtonWidgetAdapter.CreatedObject.GetComponent<UIPanel>().depth = 250;
		GameManager.AddListener<BurstlyInterstitialEvent>(new Cytera.Core.EventHandlerDelegate<BurstlyInterstitialEvent>(HandleBurstlyInterstitial));
	}

	private void OnDestroy()
	{
		GameManager.DetachListener<BurstlyInterstitialEvent>(new Cytera.Core.EventHandlerDelegate<BurstlyInterstitialEvent>(HandleBurstlyInterstitial));
	}

	private bool HandleCardClicked(CardClickedEvent evt)
	{
		// Takes the portrait in the clicked object's children. A click with no portrait does
		// nothing.
		PortraitCardController componentInChildren = evt.ClickedCard.GetComponentInChildren<PortraitCardController>();
		if (componentInChildren != null)
		{
			GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load("Reusable/DetailCard"));
			IInventoryItem model = componentInChildren.model;
			gameObject.GetComponent<PortraitCardController>().model = model;
			// Plain assignment replaces handlers left from an earlier click. Only then is the
			// helper's extra pair added, so change and keep show for the helper's card alone.
			detailCardFrame.OnRewardShown = new OnCompleteDelegate(HideContinueButton);
			detailCardFrame.OnRewardHidden = new OnCompleteDelegate(ShowContinueButton);
			if (operation.GetHelper() != null && model == operation.GetHelper().GetHelperCard())
			{
				detailCardFrame.OnRewardShown += new OnCompleteDelegate(ShowDetailButtons);
				detailCardFrame.OnRewardHidden += new OnCompleteDelegate(HideDetailButtons);
			}
			detailCardFrame.Activate(gameObject);
		}
		return false;
	}

	private void HideContinueButton()
	{
		continueButtonWidgetAdapter.gameObject.SetActive(false);
	}

	private void ShowContinueButton()
	{
		continueButtonWidgetAdapter.gameObject.SetActive(true);
	}

	private void HideDetailButtons()
	{
		changeButtonWidgetAdapter.gameObject.SetActive(false);
		keepButtonWidgetAdapter.gameObject.SetActive(false);
	}

	private void ShowDetailButtons()
	{
		changeButtonWidgetAdapter.gameObject.SetActive(true);
		keepButtonWidgetAdapter.gameObject.SetActive(true);
	}

	public void SetMissionEvent(MissionOperationInstance operation)
	{
		this.operation = operation;
		_continueButtonActive = true;
	}

	private void HandleContinueButton()
	{
		if (_continueButtonActive)
		{
			_continueButtonActive = false;
			// ResetUIState is passed as a callback, which lets the router return to this team
			// screen for the same operation.
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionLaunchRouterContext(operation, ResetUIState), false));
		}
	}

	private void ResetUIState()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionLaunchTeamContext(operation), false));
	}

	private void HandleKeepButton()
	{
		detailCardFrame.HideReward();
	}

	private void HandleChangeButton()
	{
		detailCardFrame.HideReward();
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new HelperChooserContext(operation), false));
	}

	public void Activate()
	{
		GameManager.EventManager.AddListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(HandleCardClicked));
		BaseCardInstance[] cards = GameManager.Player.SquadManager().GetBattleSquad().GetCards();
		// Always fills five slots. Positions past the end of the squad's array, or null entries,
		// become empty placeholders.
		for (int i = 0; i < 5; i++)
		{
			BaseCardInstance instance = ((i < cards.Length) ? cards[i] : null);
			if (instance != null)
			{
				GameObject gameObject = AddSquadCard(instance, i);
				gameObject.transform.localScale = crewCardPrefab.transform.localScale;
			}
			else
			{
				AddSquadCard(null, i);
			}
		}
		missionGrid.Reposition();
	}

	public GameObject AddSquadCard(BaseCardInstance instance, int slot)
	{
		GameObject gameObject = null;
		FixedCardContainer component = missionGrid.transform.GetChild(slot).GetComponent<FixedCardContainer>();
		if (instance != null)
		{
			gameObject = component.ManageInstance(crewCardPrefab.gameObject, slot);
			// When the card is the operation's helper card, a decoration object is added as its
			// child.
			if (operation.GetHelper() != null && operation.GetHelper().GetHelperCard() == instance)
			{
				NGUITools.AddChild(gameObject.gameObject, helperDecor);
			}
			gameObject.GetComponent<PortraitCardController>().model = instance;
			gameObject.AddComponent<DragCard>();
		}
		else
		{
			component.ManageInstance(null, slot);
			component.EmptyCardLabel.text = GameManager.TextManager.GetText("ITEMS_EMPTY", true);
			component.EmptyCardOrderLabel.text = string.Format("{0}", slot + 1);
		}
		return gameObject;
	}

	/// <summary>
	/// Only drags that start in the mission grid change anything. Within the grid, cards move or
	/// trade slots in the battle squad, and a same-slot drop just redraws. Dropped anywhere else,
	/// the card returns to its container and the squad stays the same. Slot numbers come from the
	/// first eight characters of the object names.
	/// </summary>
	public override void Swap(GameObject draggedCard, DropTarget dropTarget)
	{
		DragDropSource dragDropSource = ((!(dropTarget != null)) ? null : DragCardParentFrame.GetDragSource(dropTarget.gameObject));
		DragDropSource dragSource = DragCardParentFrame.GetDragSource(draggedCard);
		BaseCardInstance baseCardInstance = draggedCard.GetComponent<CardDisplayController>().model as BaseCardInstance;
		CardDisplayController component = ((!(dropTarget != null)) ? null : dropTarget.GetComponent<CardDisplayController>());
		BaseCardInstance baseCardInstance2 = ((!(component != null)) ? null : (component.model as BaseCardInstance));
		if (dragSource == missionDragSource && dragDropSource == missionDragSource)
		{
			SquadInstance battleSquad = GameManager.Player.SquadManager().GetBattleSquad();
			int num = System.Convert.ToInt32(draggedCard.name.Substring(0, 8));
			int num2 = System.Convert.ToInt32(dropTarget.name.Substring(0, 8));
			if (num == num2)
			{
				AddSquadCard(baseCardInstance, num2);
			}
			else
			{
				AddSquadCard(baseCardInstance2, num);
				AddSquadCard(baseCardInstance, num2);
				if (baseCardInstance2 == null)
				{
					battleSquad.MoveCard(baseCardInstance, num2);
				}
				else
				{
					battleSquad.ExchangeSlots(baseCardInstance, baseCardInstance2);
				}
			}
		}
		else if (dragSource == missionDragSource)
		{
			FixedCardContainer fixedCardContainer = NGUITools.FindInParents<FixedCardContainer>(draggedCard.GetComponent<DragCard>().Parent);
			fixedCardContainer.FilledCardContainer.DestroyAllChildren();
			draggedCard.transform.localPosition = Vector3.zero;
			fixedCardContainer.FadeSprite.gameObject.SetActive(false);
		}
	}

	public void ClearAll()
	{
		GameManager.DetachListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(HandleCardClicked));
		if (UIDragDropRoot.root != null && UIDragDropRoot.root.transform.childCount > 0)
		{
			UIDragDropRoot.root.DestroyAllChildren();
		}
		base.GetComponent<DragArbiter>().OnLogicDragEndMulticast();
		NGUITextureUtils.ClearTexturesFromGameObject(missionGrid.gameObject);
	}

	private bool HandleBurstlyInterstitial(BurstlyInterstitialEvent evt)
	{
		// Only the visible frame reacts. It re-queues its own team context for the current
		// operation, passing true as the event's second argument.
		if (base.gameObject.activeInHierarchy)
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionLaunchTeamContext(operation), true));
		}
		return false;
	}
}
