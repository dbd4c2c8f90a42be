/*
 * Lists the player's parts in a scroller for the card chosen to be trained, and opens a
 * single-part view when a part is clicked. Activate rebuilds and resets the scroller and fills the
 * parts label.
 */
using Future;
using Cytera.MobileNetwork;
using UnityEngine;

public class PartsFrame : InitDependentMonoBehavior
{
	public EfficientScroller scroller;

	public UILabel totalPartsLabel;

	public GenericButtonHandler addPartsButton;

	private int _PartCount;

	private PlayerCardInstance _cardToTrain;

	private void OnEnable()
	{
		// The click listener follows the enabled state, so clicks are handled only while the frame
		// is enabled.
		GameManager.EventManager.AddListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(CrewCardClicked));
	}

	private void OnDisable()
	{
		GameManager.DetachListener<CardClickedEvent>(new Cytera.Core.EventHandlerDelegate<CardClickedEvent>(CrewCardClicked));
	}

	public void Activate(PlayerCardInstance cardToTrain)
	{
		scroller.SetupScroller();
		_cardToTrain = cardToTrain;
		addPartsButton.ClickHandler = new GenericClickHandler(HandleAddParts);
		scroller.scrollView.ResetPosition();
		// The count is cached at Activate. Later calls to UpdateTotalLabels keep showing this
		// number until Activate runs again.
		_PartCount = GameManager.Player.InventoryManager().Parts().GetCurrentCount();
		UpdateTotalLabels();
	}

	public void UpdateTotalLabels()
	{
		totalPartsLabel.text = string.Format("{0} {1}/{2}", GameManager.TextManager.GetText("CREW_SELECTION_PART_LABEL", true), _PartCount, GameManager.Player.InventoryManager().SoftPartLimit);
	}

	public bool CrewCardClicked(CardClickedEvent evt)
	{
		PartsController component = evt.ClickedCard.GetComponent<PartsController>();
		// Clicks on cards whose model is not a PartsSet are ignored. A parts set opens its
		// single-card state, paired with the card being trained.
		PartsSet partsSet = component.model as PartsSet;
		if (partsSet != null)
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsSingleCardState(partsSet, _cardToTrain), false));
		}
		return false;
	}

	private static void HandleAddParts()
	{
		// Same check as the crew screen: the buy-space dialog opens only when more parts space is
		// allowed.
		if (GameManager.Player.InventoryManager().CheckAllowedExpansion(SpaceType.Parts, true))
		{
			BuySpaceDialog buySpaceDialog = GameManager.DialogManager.ForceDialog<BuySpaceDialog>(null);
			buySpaceDialog.SetSpaceType(SpaceType.Parts);
		}
	}

	public void ClearAll(bool gc = true)
	{
		scroller.Clear();
		if (gc)
		{
			GameManager.Instance.BruteForceMemoryClear();
		}
	}
}
