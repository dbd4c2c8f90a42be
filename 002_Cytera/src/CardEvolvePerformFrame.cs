/*
 * Shows the card, its evolution result and the recipe materials, and offers an evolve button that
 * moves on to the confirmation state. Activate runs the base lookup, then subscribes to card
 * clicks, builds a Recipe from the subject and draws, but only when a target was found. CleanUp
 * detaches that listener. Clicks on material cards in the Evolve panel show a detail copy in the
 * highlight frame.
 */
using UnityEngine;
using Cytera.Core;

public class CardEvolvePerformFrame : BaseEvolveFrame
{
	
	// Detail widgets
	public CardInstanceWidgetAdapter subjectCardWidget;
	public CardInstanceWidgetAdapter targetCardWidget;

	// Requirements widgets
	public TitleWidgetAdapter requiredMaterialsTitleWidget;
	public GameObject CostContainer;
	public UILabel CostAmountLabel;
	public UILabel CostLabel;
	public UISprite CostImage;
	public UIGrid CostRecipeGrid;

	// Action widgets
	public UILabel TradeInItemsLabel;
	public HighlightedRewardFrame HighlightedMaterialFrame;
	public ButtonWidgetAdapter _EvolveButton;

	public Transform ingredientPrefab;
	public Transform ingredientPlaceholderPrefab;
	public PartsDetailController PartDetailPrefab;

	private CardPrototype targetCardProto;
	private Recipe _evolveRecipe;
	/// <summary>
	/// The recipe grid always shows this many cells in total. Requirements take the first cells and
	/// placeholders fill the rest. For example, 1 requirement adds 3 placeholders. With 4 or more
	/// requirements, no placeholders are added.
	/// </summary>
	private int INGREDIENT_CELLS = 4;

	public override void Activate(PlayerCardInstance cardToEvolve)
	{
		base.Activate(cardToEvolve);
		if (_evolveTarget == null)
			return;

		HighlightedMaterialFrame.gameObject.SetActive(false);

		// This listener is paired with CleanUp, which detaches it.
		GameManager.EventManager.AddListener<CardClickedEvent>(MaterialCardClicked, EventManager.Priority.DEFAULT);

		_evolveRecipe = new Recipe(_evolveSubject);
		DrawScreen();
	}

	public void CleanUp()
	{
		GameManager.DetachListener<CardClickedEvent>(MaterialCardClicked);
	}

	private void DrawScreen()
	{
		subjectCardWidget.SetCard(_evolveSubject);
		subjectCardWidget.SetModalBackgroundVisibility(false);

		targetCardWidget.SetCard(_evolveTarget);
		targetCardWidget.SetModalBackgroundVisibility(false);

		int recipeCuts = 0;
		foreach (IRecipeRequirement req in _evolveRecipe.Requirements())
		{
			recipeCuts++;
			GameObject recipeWidget = NGUITools.AddChild(CostRecipeGrid.gameObject, ingredientPrefab.gameObject);
			activePrefabs.Add(recipeWidget);
			RecipeIngredientFrame rif = recipeWidget.GetComponentInChildren<RecipeIngredientFrame>();
			rif.Activate(req, true);
		}

		// This starts after the last requirement cell. For example, with recipeCuts = 2, i runs
		// 3..4 and adds two placeholders.
		for (int i = (recipeCuts + 1); i <= INGREDIENT_CELLS; i++)
		{
			GameObject recipeWidget = NGUITools.AddChild(CostRecipeGrid.gameObject, ingredientPlaceholderPrefab.gameObject);
			activePrefabs.Add(recipeWidget);
		}

		// This yields the caption plus filled/total, e.g. "(1/3)" when one of three requirements
		// is filled.
		string title = string.Format("{0} ({1}/{2})", GameManager.TextManager.GetText("CREW_EVOLVE_REQUIRED_MATERIALS"),
		                             _evolveRecipe.FilledRequirements().Count.ToString(),
		                             _evolveRecipe.Requirements().Count.ToString());
		requiredMaterialsTitleWidget.SetTitle(title);

		// Reposition runs after every child is added, so the grid lays out the final set of cells.
		CostRecipeGrid.Reposition();

		_EvolveButton.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(HandleEvolveButtonClick);
		string lblStr = GameManager.TextManager.GetText("SQ_CARD_BUTTON_EVOLVE_NOW");
		_EvolveButton.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, lblStr);
		_EvolveButton.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, lblStr);

		_EvolveButton.CreatedObject.SetActive(true);

		// With the paythrough experiment on, a positive cost always shows the cost, and otherwise
		// the trade-in label shows. With it off, both stay hidden until every requirement is
		// filled; then a positive cost shows the cost, and zero shows the trade-in label.
		bool showCost = false;
		bool showTradeIn = false;
		if (ExperimentManager.PromotePaythroughEnabled())
		{
			showCost = _evolveRecipe.CurrentCost() > 0;
			showTradeIn = ! showCost;
		}
		else
		{
			showCost = _evolveRecipe.AllRequirementsFilled() && _evolveRecipe.CurrentCost() > 0;
			showTradeIn = ! showCost && _evolveRecipe.AllRequirementsFilled();
		}

		CostContainer.SetActive(showCost);
		TradeInItemsLabel.gameObject.SetActive(showTradeIn);

		if (showCost)
		{
			CostImage.spriteName = HudConstants.GetCurrencySprite(_evolveRecipe.CurrencyType());
			CostLabel.text = GameManager.TextManager.GetText("GENERIC_LABEL_COST");
			CostAmountLabel.text = "" + _evolveRecipe.CurrentCost();
		}
	}

	// User clicked evolve button
	private void HandleEvolveButtonClick()
	{
		// Missing materials block the button only while the paythrough experiment is off; with it
		// on, the confirmation state is queued anyway.
		if (! ExperimentManager.PromotePaythroughEnabled())
		{
			if (! _evolveRecipe.AllRequirementsFilled())
			{
				// Notify and abort
				TextFXManager.BubbleText("CREW_EVOLVE_ERROR_NEED_ITEMS", "Card_c3po_Tier1", 2f, 3f);
				return;
			}
		}

		// The button is hidden before the state change is queued, so it can't be pressed again on
		// this screen.
		_EvolveButton.CreatedObject.SetActive(false);

		// Show confirmation dialog
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewEvolveConfirmState(_evolveSubject), false));
	}

	/// <summary>
	/// This always returns false. Only a click in the Evolve panel on a card that has a
	/// PartsController opens a detail view.
	/// </summary>
	private bool MaterialCardClicked(CardClickedEvent evt)
	{
		if (evt.PanelId == AnimatableUIPanel.Evolve)
		{
			PartsController controller = evt.ClickedCard.GetComponent<PartsController>();
			if (controller != null)
			{
				// A new detail object is made on each click and handed to
				// HighlightedMaterialFrame; it is not added to activePrefabs.
				GameObject card = MonoBehaviour.Instantiate(PartDetailPrefab.gameObject) as GameObject;
				card.GetComponent<PartsDetailController>().model = controller.model;
				HighlightedMaterialFrame.Activate(card);
			}
		}
		
		return false;
	}

}
