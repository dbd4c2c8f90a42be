/*
 * This confirmation dialog shows the evolved card with its maximum attack and HP, the materials
 * that will be traded in, and the cost; it then runs the evolution transaction and its animation.
 * Activate resolves the target through the base class, builds a Recipe, records the card id and
 * draws. Evolve checks currency and the recipe, then queues the recipe transaction. On completion,
 * OnUpgradeComplete plays the particle effect and the card tweens. PromotionEffectDone plays the
 * cutscene and reveals Continue, which cleans up and returns to the single card state. Cancel
 * returns to the evolve state.
 */
using UnityEngine;
using Cytera.Core;

public class CrewEvolveConfirmFrame : BaseEvolveFrame
{

	public BackgroundWidgetAdapter BackgroundWidget;
	public ButtonWidgetAdapter CancelButtonWidget;
	public ButtonWidgetAdapter EvolveButtonWidget;
	public ButtonWidgetAdapter ContinueButtonWidget;
	public CostWidgetAdapter CostWidget;

	public CardInstanceWidgetAdapter sourceCardAdapter;
	private DetailCardController sourceCardController;
	public CardInstanceWidgetAdapter targetCardAdapter;
	private DetailCardController targetCardController;
	public UILabel targetCardMaxLabel;
	public UILabel targetCardMaxAttack;
	public UILabel targetCardMaxHealth;

	public UILabel frameCaption;
	public UILabel ingredientCaption;

	public UIGrid ingredientGrid;

	public GameObject _ParticleEffectTemplate;
	private GameObject  _ParticleEffectInstance;

	public Transform ingredientPrefab;

	public TweenPosition _EvolveCardPositionTween;
	public TweenScale _EvolveCardScaleTween;

	private Recipe  _evolveRecipe;
	private int _cardId; //needed as instance may go away

	/// <summary>
	/// This flag guards against a second transaction. HandleEvolveButtonClick clears it once the
	/// transaction is queued, and only Activate and ResetUI set it back.
	/// </summary>
	private bool _dialogActive = true;
	public bool dialogActive
	{
		get
		{
			return _dialogActive;
		}
	}

	public override void Activate(PlayerCardInstance cardToEvolve)
	{
		base.Activate(cardToEvolve);
		if (_evolveTarget == null)
			return;

		_evolveRecipe = new Recipe(_evolveSubject);

		_dialogActive = true;

		_cardId = cardToEvolve.GetId();

		DrawScreen();
	}


	/// <summary>
	/// The controller is passed by ref, so the cached field is filled from the adapter on first use
	/// and reused on later draws. This method fills tier, active power and portrait, and always
	/// hides the passive power.
	/// </summary>
	private void DrawCard(ref DetailCardController controller, CardInstanceWidgetAdapter source, PlayerCardInstance evolveCard)
	{
		if (controller == null)
		{
			controller = source.CreatedObject.GetComponent<DetailCardController>();
		}
		
		source.SetModalBackgroundVisibility(false);
		
		controller.model = evolveCard;

		TierController tierControl = source.CreatedObject.GetComponent<TierController>();
		if (tierControl != null)
		{
			tierControl.tier = evolveCard.TierNum;
			tierControl.maxTier = evolveCard.MaxTier;
		}

		// Passing a null container means SetPower fills the icon, title and description but never
		// toggles visibility.
		SetPower(evolveCard, null, 
		         controller.activePowerAdapter.CreatedObject.GetComponent<PowerDescriptorSource>().PowerIcon,
		         controller.activePowerAdapter.CreatedObject.GetComponent<PowerDescriptorSource>().PowerTitle, 
		         controller.activePowerAdapter.CreatedObject.GetComponent<PowerDescriptorSource>().PowerDescription);
		
		// Passive Power
		controller.passivePowerAdapter.CreatedObject.SetActive(false);

		evolveCard.ApplyToTexture(controller.portrait, TextureResourceId.Size.Normal);
	}
	
	private void DrawScreen()
	{
		frameCaption.text = GameManager.TextManager.GetText("CREW_EVOLVE_CONFIRM_FRAME_CAPTION");
		ingredientCaption.text = GameManager.TextManager.GetText("CREW_EVOLVE_CONFIRM_TRADE_IN");

		// Both cards are drawn, but the source stays inactive until OnUpgradeComplete shows it for
		// the sweep animation.
		DrawCard(ref sourceCardController, sourceCardAdapter, _evolveSubject);
		DrawCard(ref targetCardController, targetCardAdapter, _evolveTarget);
		sourceCardController.gameObject.SetActive(false);

		RemoveCardPanel(sourceCardAdapter);
		// A separate instance of the target prototype, built with a very large second argument,
		// supplies the values for the max attack and max health labels.
		PlayerCardInstance maxEvolveCard = new PlayerCardInstance(_evolveTarget.GetPrototype(), 999999999);
		targetCardMaxAttack.text = maxEvolveCard.Attack.ToString();
		targetCardMaxHealth.text = maxEvolveCard.HP.ToString();

		foreach (IRecipeRequirement req in _evolveRecipe.Requirements())
		{
			// Only requirements with at least one filled unit appear, since those are the
			// materials that will be traded in.
			if (req.NumFilled() > 0)
			{
				GameObject materialWidget = NGUITools.AddChild(ingredientGrid.gameObject, ingredientPrefab.gameObject);
				activePrefabs.Add(materialWidget);
				RecipeIngredientFrame rif = materialWidget.GetComponentInChildren<RecipeIngredientFrame>();
				rif.Activate(req, false);
				// Each ingredient panel is set one depth above this frame's panel, so that it
				// draws on top of the frame.
				rif.gameObject.GetComponent<UIPanel>().depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
			}
		}
		
		ingredientGrid.Reposition();

		// With the paythrough experiment on, the cost widget shows even at zero cost. With it off,
		// a zero cost hides the widget.
		bool showCost = true;
		if (! ExperimentManager.PromotePaythroughEnabled())
		{
			showCost = _evolveRecipe.CurrentCost() > 0;
		}
		if (showCost)
		{
			CostWidget.SetCost(_evolveRecipe.CurrencyType(), _evolveRecipe.CurrentCost());
		}
		else
		{
			CostWidget.gameObject.SetActive(false);
		}
		
		CancelButtonWidget.SetHandler(HandleCancelButtonClick);
		EvolveButtonWidget.SetHandler(HandleEvolveButtonClick);
		ContinueButtonWidget.SetHandler(HandleContinueButtonClick);
		// Continue stays hidden until PromotionEffectDone reveals it after the animation.
		ContinueButtonWidget.gameObject.SetActive(false);
	}

	/// <summary>
	/// When the card has no special power, only the container (if given) is hidden and the labels
	/// keep their old text. Otherwise the icon loads asynchronously when readyIcon is non-empty,
	/// and the name and description come from the text manager.
	/// </summary>
	protected void SetPower(PlayerCardInstance card, GameObject container, UITexture icon, UILabel label, UILabel description) {
		PowerPrototype power = card.GetSpecialPower();
		if (power == null) {
			if (container != null) {
				container.SetActive(false);
			}
		} else {
			if (container != null) {
				container.SetActive(true);
			}
			
			if (!string.IsNullOrEmpty(power.readyIcon)) {
				icon.ReplaceTexture(new TextureResourceId(power.readyIcon, "PowerIcons", TextureResourceId.Size.Normal)).WithErrorHandler(
					
					(ResourceId id, string errorMSG, bool timedOut, System.Exception ex)
					=> {
						
						// The error callback runs after the load, so the texture may have been
						// destroyed by then. In that case the fallback is skipped, but the error
						// is still logged.
						if (icon != null) {
							icon.mainTexture = Resources.Load<Texture>("UI/PowerNotFound");
						}
						
						GameLog.LogAlways("[CrewEvolveConfirmFrame] Could not load power image: " + errorMSG);
						
					});
			}
			
			label.text = GameManager.TextManager.GetText(power.powerName);
			description.text = GameManager.TextManager.GetText(power.powerDescription);
		}
	}

	/// <summary>
	/// The instance is created only once, parented two levels above the target portrait, and then
	/// reused. Turning it off and on each call re-runs its enable logic, even when it was already
	/// active.
	/// </summary>
	private void CreateParticleEffect()
	{
		if (_ParticleEffectTemplate != null && _ParticleEffectInstance == null)
		{
			_ParticleEffectInstance = (GameObject)GameObject.Instantiate(_ParticleEffectTemplate);
			_ParticleEffectInstance.transform.parent = targetCardAdapter.CreatedObject.GetComponent<DetailCardController>().portrait.transform.parent.parent;
			_ParticleEffectInstance.transform.localScale = Vector3.one;
			_ParticleEffectInstance.transform.localPosition = Vector3.zero;
		}
		
		if (_ParticleEffectInstance != null)
		{
			_ParticleEffectInstance.SetActive(false);
			_ParticleEffectInstance.SetActive(true);
		}
	}

	private void RemoveCardPanel(CardInstanceWidgetAdapter adapter)
	{
		GameObject.Destroy(adapter.CreatedObject.GetComponent<UIPanel>());
	}

	/// <summary>
	/// This is a public hook that starts the cutscene, shows Continue and hides the source card.
	/// </summary>
	public void PromotionEffectDone()
	{
		GetComponent<UICutscenePlayer>().Play();
		
		ContinueButtonWidget.gameObject.SetActive(true);
		sourceCardAdapter.gameObject.SetActive(false);
	}

	/// <summary>
	/// This undoes what OnUpgradeComplete changed: it stops the cutscene, restores the visibility
	/// switch and the card details, rewinds both tweens and hides the particles. It then
	/// deactivates both evolve frames through the scene manager singleton.
	/// </summary>
	public void CleanupFrame()
	{
		GetComponent<UICutscenePlayer>().Stop();
		
		GetComponent<VisibilityListSwitch>()._Visible = true;
		
		sourceCardController.SetDetailsVisibility(true);
		
		ContinueButtonWidget.gameObject.SetActive(false);
		_EvolveCardPositionTween.ResetToBeginning();
		_EvolveCardScaleTween.ResetToBeginning();
		
		sourceCardController.SetDetailsVisibility(true);
		targetCardController.SetDetailsVisibility(true);

		if (_ParticleEffectInstance != null)
		{
			_ParticleEffectInstance.SetActive(false);
		}
		CrewSceneManager.Instance.EvolveFrame.gameObject.SetActive(false);
		CrewSceneManager.Instance.EvolveConfirmFrame.gameObject.SetActive(false);
	}

	// Accept card evolve results & return to single card selected state
	private void HandleContinueButtonClick()
	{
		CleanupFrame();
		
		// The card is looked up in inventory by the id saved in Activate instead of reusing
		// _evolveSubject.
		PlayerCardInstance card = GameManager.Player.InventoryManager().GetCardById(_cardId);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(card), false));
	}
	
	// Confirmed evolution; leave the frame open but consume
	// the materials and show the animation in the card. 
	// Allow user to leave the frame by clicking continue to
	// avoid possibility of clicking 'cancel' to send the
	// user back to the previous frame (with the card, which
	// will then have been used).
	private void HandleEvolveButtonClick()
	{
		// The conditions are checked in order and stop at the first false one. A repeat click
		// stops at _dialogActive before any currency check, and CanExecute runs only if
		// CheckCurrency passes. ResetUI is handed to CheckCurrency as a callback.
		if (_dialogActive && 
		    GameManager.Player.CurrencyManager().CheckCurrency(_evolveRecipe, true, ResetUI, true) &&
		    _evolveRecipe.CanExecute())
		{
			// The flag is cleared before queuing, so later clicks do nothing until ResetUI or the
			// next Activate.
			_dialogActive = false;
			
			IPlayerTransaction transaction = _evolveSubject.GetRecipeTransaction(_evolveRecipe);
			// The completion callback is set before queuing, so a finished transaction starts the
			// animation in OnUpgradeComplete.
			transaction.OnClientComplete = OnUpgradeComplete;
			GameManager.TransactionManager.QueueTransaction(transaction);
		}
	}

	/// <summary>
	/// This hides only this frame and returns to the evolve state with the same subject card.
	/// </summary>
	public void HandleCancelButtonClick()
	{
		CrewSceneManager.Instance.EvolveConfirmFrame.gameObject.SetActive(false);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewEvolveState(_evolveSubject), false));
	}

	private void ResetUI()
	{
		_dialogActive = true;
	}

	/// <summary>
	/// The source card is shown and swept away, the details on both cards and the visibility list
	/// are hidden, and the perform frame is turned off. Both tweens restart from the beginning, so
	/// a repeated run starts from the same pose.
	/// </summary>
	private void OnUpgradeComplete(IPlayerTransaction tran)
	{
		CreateParticleEffect();
		
		sourceCardAdapter.gameObject.SetActive(true);
		sourceCardAdapter.GetComponent<SweepingPanel>().SweepPanel();
		sourceCardController.gameObject.SetActive(true);
		
		sourceCardController.SetDetailsVisibility(false);
		targetCardController.SetDetailsVisibility(false);
		GetComponent<VisibilityListSwitch>()._Visible = false;
		CrewSceneManager.Instance.EvolveFrame.gameObject.SetActive(false);
		
		_EvolveCardPositionTween.ResetToBeginning();
		_EvolveCardPositionTween.PlayForward();
		_EvolveCardScaleTween.ResetToBeginning();
		_EvolveCardScaleTween.PlayForward();
	}
}
