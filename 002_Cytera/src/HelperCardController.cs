/*
 * Shows a mission helper on a portrait card. Assigning Helper stores it and sets model to the
 * helper's card; a non-null model triggers UpdateCard through the base setter. UpdateCard fills
 * the portrait fields, then the helper's name (tinted by the tier controller), the trophy count
 * with a league icon, and an ally or wanderer caption.
 */
using UnityEngine;
using Cytera.Core;

public class HelperCardController : PortraitCardController
{
	public UILabel trophyLabel;
	public UILabel playerLabel;
	public UILabel typeLabel;

	public UITexture leagueIcon;
	public TierController tierController;

	protected IMissionHelper helper;
	public IMissionHelper Helper
	{
		get
		{
			return helper;
		}
		set
		{
			helper = value;
			// A null helper sets a null model, which skips UpdateCard, so the card keeps its
			// previous content.
			model = helper != null ? helper.GetHelperCard() : null;
		}
	}

	public override void UpdateCard()
	{
		// Forced before base.UpdateCard so the portrait loads at normal size.
		textureSize = TextureResourceId.Size.Normal;

		BaseCardInstance card = _model as BaseCardInstance;
		if(card == null)
		{
			GameLog.LogError("[HelperCardController] Helper card controller received a model that was not a BaseCardInstance");
			return;
		}

		base.UpdateCard();

		if(playerLabel != null)
		{
			playerLabel.text = helper.GetName();

			if(tierController != null)
			{
				tierController.UpdateColor(playerLabel);
			}
		}
		if(trophyLabel != null)
		{
			trophyLabel.text = helper.GetTrophyCount().ToString();

			// The league is looked up from the helper's league value; when none matches, the icon
			// is hidden.
			LeagueInstance league = GameManager.Player.PVPManager().GetLeague(helper.GetLeague());
			if(league != null)
			{
				leagueIcon.gameObject.SetActive(true);
				NGUITextureUtils.ReplaceTexture(leagueIcon, new TextureResourceId(league.GetImage(),"LeagueImages"));
			}
			else
			{
				leagueIcon.gameObject.SetActive(false);
			}
		}
		if(typeLabel != null)
		{
			// Any helper type other than HELPER_FRIEND gets the wanderer caption.
			if(helper.GetHelperType() == PlayerDataConstants.HELPER_FRIEND)
			{
				typeLabel.text = GameManager.TextManager.GetText("CAPTION_ALLY");
			}
			else
			{
				typeLabel.text = GameManager.TextManager.GetText("CAPTION_WANDERER");
			}
		}
	}
}
