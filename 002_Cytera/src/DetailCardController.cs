/*
 * Full-size card detail view built on the portrait controller. UpdateCard forces normal-size
 * textures and rejects models that are not card instances. It fills the shared portrait fields,
 * then the title (tinted by a TierController on the same object, if any), the description, and a
 * cleared status line. Power widgets are hidden for null powers and filled otherwise.
 * SetCrewStatusText writes player-card status afterwards.
 */
using UnityEngine;
using Cytera.Core;
using System;

public class DetailCardController : PortraitCardController 
{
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

	/// <summary>
	/// Toggles every sibling of CardContainer under its parent while leaving the container itself
	/// untouched, so only the card stays visible when state is false.
	/// </summary>
	public void SetDetailsVisibility(bool state)
	{
		for(int i=0;i<CardContainer.parent.childCount;i++)
		{
			if(CardContainer.parent.GetChild(i) == CardContainer) continue;
			CardContainer.parent.GetChild(i).gameObject.SetActive(state);
		}
	}

	public override void UpdateCard ()
	{
		// Set before base.UpdateCard so the portrait loads at normal size whatever the device
		// screen category.
		textureSize = TextureResourceId.Size.Normal;

		BaseCardInstance card = _model as BaseCardInstance;
		if(card == null)
		{
			GameLog.LogError("[DetailCardController] Detail card controller received a model that was not a BaseCardInstance");
			return;
		}

		base.UpdateCard ();

		if(TitleWidget != null)
		{
			TierController tier = GetComponent<TierController>();

			if(tier != null)
			{
				// The tier color is applied before the title text, and only when a TierController
				// is found.
				TitleWidget.SetTitleColor(tier.GetColor());
			}
			TitleWidget.SetTitle(card.GetName());
		}
		if(detailLabel != null)
		{
			detailLabel.text = card.Description();
		}
		if(statusLabel != null)
		{
			statusLabel.text = String.Empty;
		}
	}

	/// <summary>
	/// UpdateCard blanks statusLabel, so call this after it; non-player cards keep the blank.
	/// </summary>
	public void SetCrewStatusText()
	{
		if(statusLabel != null && model is PlayerCardInstance)
		{
			statusLabel.text = GameManager.Player.GetCardStatusText(model as PlayerCardInstance);
		}
	}

	protected override void SetSpecialPower(PowerPrototype power)
	{
		if(power == null)
		{
			SpecialPowerWidget.Container.SetActive(false);
		}
		else
		{
			SpecialPowerWidget.SetPower(power);
		}
	}

	protected override void SetPassivePower(PowerPrototype power)
	{
		// Hides the widget's Container when it has one, otherwise the widget's own object.
		if(power == null)
		{
			if(PassivePowerWidget.Container != null)
			{
				PassivePowerWidget.Container.SetActive(false);
			}
			else
			{
				PassivePowerWidget.gameObject.SetActive(false);
			}
		}
		else
		{
			PassivePowerWidget.SetPower(power);
		}
	}

}
