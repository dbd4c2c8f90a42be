/*
 * Shows the player's four-slot main squad in a grid above a scrolling list of reserve cards, and
 * turns drag-and-drop between the two into changes to the main squad. Activate builds the grid,
 * fills the reserves scroller and sets the crew and parts count labels. Swap is called with the
 * dragged card and the drop target. It updates the grid first, then the squad model, then re-sorts
 * the reserves so both views match. ClearAll tears down drag leftovers, textures and the scroller
 * when the frame is left. The buttons are wired once in DoStart: sort order, buying card or part
 * space, and switching to the parts view.
 */
using System;
using Future;
using Cytera.MobileNetwork;
using UnityEngine;

public class CrewFrame : DragCardParentFrame
{
	public UIGrid missionGrid;

	public EfficientScroller reservesScroller;

	public DragDropSource missionDragSource;

	public DragDropSource reservesDragSource;

	public UILabel totalCrewLabel;

	public UILabel totalPartsLabel;

	public ButtonWidgetAdapter AddCardsButton;

	public ButtonWidgetAdapter AddPartsButton;

	public TabbedButtonWidgetAdapter SortOrderButton;

	public ButtonWidgetAdapter ShowPartsButton;

	public Transform crewCardPrefab;


	public Transform crewPlaceholderPrefab;

	public Transform reservesPlaceholderPrefab;

	protected override void DoStart()
	{
		// Each button gets its handler here, so Activate can run many times without stacking
		// handlers.
		SortOrderButton.SetHandler(new GenericClickHandler(HandleSort));
		AddCardsButton.SetHandler(new GenericClickHandler(HandleAddCardsButton));
		AddPartsButton.SetHandler(new GenericClickHandler(HandleAddPartsButton));
		ShowPartsButton.SetHandler(new GenericClickHandler(HandleShowParts));
		GameManager.AddListener<BurstlyInterstitialEvent>(new Cytera.Core.EventHandlerDelegate<BurstlyInterstitialEvent>(HandleBurstlyInterstitial));
	}

	private void OnDestroy()
	{
		GameManager.DetachListener<BurstlyInterstitialEvent>(new Cytera.Core.EventHandlerDelegate<BurstlyInterstitialEvent>(HandleBurstlyInterstitial));
	}

	public void Activate()
	{
		SetupMissionTeamCards();
		SortReserves(true);
		UpdateTotalLabels();
	}

	/// <summary>
	/// Reads slots 0 to 3 of the main squad's card array, so that array must have at least four
	/// entries. A slot holding null or a card that is not a PlayerCardInstance is drawn as an empty
	/// placeholder.
	/// </summary>
	private void SetupMissionTeamCards()
	{
		BaseCardInstance[] cards = GameManager.Player.SquadManager().GetMainSquad().GetCards();
		for (int i = 0; i < 4; i++)
		{
			PlayerCardInstance playerCardInstance = cards[i] as PlayerCardInstance;
			if (playerCardInstance != null)
			{
				GameManager.Player.InventoryManager().UpdateSeen(playerCardInstance);
				GameObject gameObject = AddSquadCard(playerCardInstance, i);
				AvailableForQuests availableForQuests = gameObject.AddComponent<AvailableForQuests>();
				// Copies the prefab's scale onto the new card object.
				gameObject.transform.localScale = crewCardPrefab.transform.localScale;
				// The notification id is built per prototype, so two cards of the same prototype
				// share one id, for example "crew_" followed by that prototype id.
				availableForQuests.uniqueId = "crew_" + playerCardInstance.GetPrototypeId();
				availableForQuests.ForceNotification();
			}
			else
			{
				AddSquadCard(null, i);
			}
		}
		missionGrid.Reposition();
	}

	public void UpdateTotalLabels()
	{
		// Both labels read "current/limit", for example 12 cards against a soft limit of 50 gives
		// "12/50".
		totalCrewLabel.text = string.Format("{0}/{1}", GameManager.Player.InventoryManager().GetCards().Count, GameManager.Player.InventoryManager().SoftCardLimit);
		totalPartsLabel.text = string.Format("{0}/{1}", GameManager.Player.InventoryManager().GetCurrentPartCount, GameManager.Player.InventoryManager().SoftPartLimit);
	}

	private void HandleSort()
	{
		// The manager's sort mode moves on first, so the label and order that SortReserves reads
		// are the new ones.
		CrewSceneManager.Instance.AdvanceSort();
		SortReserves(false);
	}

	private static void HandleAddPartsButton()
	{
		PopBuySpaceDialog(SpaceType.Parts);
	}

	private static void HandleAddCardsButton()
	{
		PopBuySpaceDialog(SpaceType.Cards);
	}

	private static void HandleShowParts()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsState(), false));
	}

	/// <summary>
	/// The dialog opens only when CheckAllowedExpansion approves this space type. Otherwise nothing
	/// happens here.
	/// </summary>
	private static void PopBuySpaceDialog(SpaceType space)
	{
		if (GameManager.Player.InventoryManager().CheckAllowedExpansion(space, true))
		{
			BuySpaceDialog buySpaceDialog = GameManager.DialogManager.ForceDialog<BuySpaceDialog>(null);
			buySpaceDialog.SetSpaceType(space);
		}
	}

	/// <summary>
	/// With recreate true, as from Activate, the scroller is rebuilt and scrolled back to the
	/// start. With false, as after a sort or swap, only the data is re-sorted and the scroll
	/// position is kept.
	/// </summary>
	public void SortReserves(bool recreate)
	{
		SortOrderButton.SetText(ButtonType.Unlock, CrewSceneManager.Instance.GetSortLabel());
		((ReserveCardDataProvider)reservesScroller.dataProvider).PopulateAndSort();
		if (recreate)
		{
			reservesScroller.SetupScroller();
			reservesScroller.scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// The grid must have one child FixedCardContainer per slot, found by child index. Returns the
	/// new card object, or null when the slot is left empty. An empty slot shows its one-based
	/// position, so slot 0 reads "1".
	/// </summary>
	public GameObject AddSquadCard(BaseCardInstance instance, int slot)
	{
		GameObject gameObject = null;
		FixedCardContainer component = missionGrid.transform.GetChild(slot).GetComponent<FixedCardContainer>();
		if (instance != null)
		{
			gameObject = component.ManageInstance(crewCardPrefab.gameObject, slot);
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
	/// There are four cases, decided by where the card came from and where it landed: mission to
	/// mission, mission to anywhere else, reserves to mission, and reserves to anywhere else. Slot
	/// numbers are parsed from the first eight characters of the object names, so a name starting
	/// "00000002" means slot 2. A name whose prefix is not numeric makes Convert.ToInt32 throw.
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
			SquadInstance mainSquad = GameManager.Player.SquadManager().GetMainSquad();
			int num = Convert.ToInt32(draggedCard.name.Substring(0, 8));
			int num2 = Convert.ToInt32(dropTarget.name.Substring(0, 8));
			// Dropping a card on its own slot only redraws it there.
			if (num == num2)
			{
				AddSquadCard(baseCardInstance, num2);
			}
			else
			{
				AddSquadCard(baseCardInstance2, num);
				AddSquadCard(baseCardInstance, num2);
				// If the target slot was empty, the card moves there. Otherwise the two cards
				// trade slots.
				if (baseCardInstance2 == null)
				{
					mainSquad.MoveCard(baseCardInstance, num2);
				}
				else
				{
					mainSquad.ExchangeSlots(baseCardInstance, baseCardInstance2);
				}
			}
		}
		else if (dragSource == missionDragSource)
		{
			// The slot is read before the object is destroyed. Passing null as the reserves card
			// then clears that squad slot.
			int num3 = Convert.ToInt32(draggedCard.name.Substring(0, 8));
			UnparentAndDestroy(draggedCard);
			SwapBetweenMissionAndReserves(baseCardInstance, num3, null);
		}
		else if (dragSource == reservesDragSource && dragDropSource == missionDragSource)
		{
			ResetCard(draggedCard, true);
			int num4 = Convert.ToInt32(dropTarget.name.Substring(0, 8));
			// The card in the target slot may be null. In that case the reserves card is simply
			// added to that slot.
			SwapBetweenMissionAndReserves(baseCardInstance2, num4, baseCardInstance);
		}
		else if (dragSource == reservesDragSource)
		{
			ResetCard(draggedCard, false);
		}
	}

	/// <summary>
	/// Finds the container above the card's original parent, not its current drag parent. It
	/// empties the container's filled area, recentres the card and hides the fade sprite.
	/// </summary>
	private void ResetCard(GameObject draggedCard, bool clearCard)
	{
		FixedCardContainer fixedCardContainer = NGUITools.FindInParents<FixedCardContainer>(draggedCard.GetComponent<DragCard>().Parent);
		fixedCardContainer.FilledCardContainer.DestroyAllChildren();
		draggedCard.transform.localPosition = Vector3.zero;
		fixedCardContainer.FadeSprite.gameObject.SetActive(false);
	}

	private void SwapBetweenMissionAndReserves(BaseCardInstance squadInstance, int squadSlot, BaseCardInstance reservesInstance)
	{
		// If the manager reports duplicate cards, the swap stops before either the grid or the
		// squad is touched.
		if (CrewSceneManager.Instance.WarnIfDupeCards(reservesInstance, squadInstance))
		{
			return;
		}
		// The grid slot is redrawn before the null check below. So when both cards are null, the
		// slot is emptied and then the exception is thrown.
		AddSquadCard(reservesInstance, squadSlot);
		SquadInstance mainSquad = GameManager.Player.SquadManager().GetMainSquad();
		if (squadInstance == null && reservesInstance == null)
		{
			throw new ApplicationException("[CrewFrame] Tried to swap two cards, both were null");
		}
		if (squadInstance == null)
		{
			mainSquad.AddCardToSlot(reservesInstance, squadSlot);
		}
		else if (reservesInstance == null)
		{
			mainSquad.ClearSlot(squadSlot);
		}
		else
		{
			mainSquad.SwapCards(squadInstance, reservesInstance);
		}
		SortReserves(false);
	}

	private static void UnparentAndDestroy(params GameObject[] objs)
	{
		foreach (GameObject gameObject in objs)
		{
			gameObject.transform.parent = null;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Objects still under the drag-drop root are cards caught mid-drag. Destroying them and
	/// multicasting a drag end leaves no drag in progress. Pass gc false to skip the forced memory
	/// clear.
	/// </summary>
	public void ClearAll(bool gc = true)
	{
		if (UIDragDropRoot.root != null && UIDragDropRoot.root.transform.childCount > 0)
		{
			UIDragDropRoot.root.DestroyAllChildren();
		}
		base.GetComponent<DragArbiter>().OnLogicDragEndMulticast();
		NGUITextureUtils.ClearTexturesFromGameObject(missionGrid.gameObject);
		reservesScroller.Clear();
		if (gc)
		{
			GameManager.Instance.BruteForceMemoryClear();
		}
	}

	/// <summary>
	/// Takes no action on the interstitial event and returns false.
	/// </summary>
	private bool HandleBurstlyInterstitial(BurstlyInterstitialEvent evt)
	{
		return false;
	}
}
