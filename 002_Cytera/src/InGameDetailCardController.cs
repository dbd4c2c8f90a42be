using UnityEngine;
using Cytera.Core;

public class InGameDetailCardController : PortraitCardController {
 
	public BackgroundWidgetAdapter BackgroundWidget;
	public TitleWidgetAdapter TitleWidget;
	
	public PowerDescriptorAdapter SpecialPowerWidget;
	public PowerDescriptorAdapter PassivePowerWidget;
	
	public UIPanel cardPanel;
	public UILabel detailLabel;
	public UILabel statusLabel;
	
	public PowerDescriptorAdapter activePowerAdapter;
	public PowerDescriptorAdapter passivePowerAdapter;
	
	public UISprite modalBackground;
	private GameObject _card;

	// Called from the base UpdateCard
	private void CustomizedUpdate() {
		BaseCardInstance cardInstance = _model as BaseCardInstance;
		if (cardInstance == null) {
			GameLog.LogError("[InGamePortraitCardController] Portrait card controller received a model that was not a BaseCardInstance");
			return;
		}
		
		// Health and attack come from the battle object set through SetCard, not from the model,
		// so SetCard must run before UpdateCard or these read the previous card.
		health = CardUtils.CurrentHP(_card);
		attack = CardUtils.CurrentAttack(_card);
		level = cardInstance.Level;
		maxLevel = cardInstance.MaxLevel;
		
		// BaseCardController
		TierController tierController = this.GetComponent<TierController>();
		if (tierController != null) {
			tierController.tier = cardInstance.GetTier().tierNum;
			tierController.maxTier = cardInstance.GetMaxTier();
		}
		
		
		// we are NOT using textureset here because this is in battle
		if (this.portrait == null) {
			GameLog.LogError("[PortraitCardController] UITexture not linked in prefab. MUST FIX.");
		} else {
			cardInstance.ApplyToTexture(this.portrait, this.textureSize);
		}
		
		PowerPrototype specialPower = cardInstance.GetSpecialPower();
		PowerPrototype passivePower = cardInstance.GetPassivePower();
		
		
		// The fallback chain always fills the special slot first: with no special or passive power
		// the standard power goes to the special slot; with only a passive power, the passive
		// moves to the special slot and the standard power fills the passive slot.
		if (passivePower == null && specialPower == null) {
			specialPower = cardInstance.GetStandardPower();
		} else if (passivePower == null) {
			passivePower = cardInstance.GetStandardPower();
		} else if (specialPower == null) {
			specialPower = cardInstance.GetPassivePower();
			passivePower = cardInstance.GetStandardPower();
		}

		SetSpecialPower( specialPower );
		SetPassivePower( passivePower );
		
		// PlayerCardInstance
		

		if ((cardInstance is PlayerCardInstance) && (this.xpBar != null) && (this.xpBar.type == UISprite.Type.Filled)) {
			// Only filled sprites are driven here; a sliced or simple xpBar keeps its prefab look.
			this.xpBar.fillAmount = ((PlayerCardInstance)cardInstance).LevelProgress;
		}

		if (HealthLabel != null) {
			// A wounded card shows its health in red, otherwise white.
			var isWounded = CardUtils.IsWounded(_card);
			HealthLabel.color = ((isWounded) ? Color.red : Color.white);
		}
	}
	
	public override void UpdateCard() {
		// The size is forced to Normal before CustomizedUpdate applies the portrait texture, which
		// reads it.
		this.textureSize = TextureResourceId.Size.Normal;
		BaseCardInstance card = _model as BaseCardInstance;
		if (card == null) {
			GameLog.LogError("[DetailCardController] Detail card controller received a model that was not a BaseCardInstance");
			return;
		}
		
		// Setup the card portrait and other such things first
		CustomizedUpdate();
		
		if (this.TitleWidget != null) {
			TierController tierController = this.GetComponent<TierController>();
			if (tierController != null) {
				TitleWidget.SetTitleColor( tierController.GetColor() );
			}
			
			TitleWidget.SetTitle( card.GetName() );
		}
		
		if(this.detailLabel != null)
			this.detailLabel.text = card.Description();
	    if( this.statusLabel != null )
	        statusLabel.text = string.Empty;
	}

	// Just to re-set the status line of the detail card while the player is
	// deciding to send the deck to the battle; this is here because setting
	// the model is the easiest way to update the UI, and we don't need to
	// do as much as we'd do in the UpdateCard method up there anyway.
	public void SetCrewStatusText()
	{
		if (( statusLabel != null ) && (model is PlayerCardInstance))
			statusLabel.text = GameManager.Player.GetCardStatusText(model as PlayerCardInstance);
	}

	protected override void SetSpecialPower( PowerPrototype power )
	{
	    if(power == null)
	    {
	        // A missing power hides the whole container, and nothing here reactivates it, so a
	        // later SetPower on the same card stays hidden.
	        SpecialPowerWidget.Container.SetActive(false);
	        return;
	    }
	    
	    SpecialPowerWidget.SetPower(power);
	}
	
	protected override void SetPassivePower( PowerPrototype power )
	{
		if(power == null)
			PassivePowerWidget.Container.SetActive(false);
		else
			PassivePowerWidget.SetPower(power);
	}

	public void SetCard(GameObject card) {
		// Holds the battle object whose live health, attack and wounded state the card shows.
		_card = card;
	}
}
