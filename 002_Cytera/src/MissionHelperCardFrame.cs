/*
 * One card in the helper selection grid. Activate fills its labels and tints from an
 * IMissionHelper, picking wanderer or ally colors, captions and battle text by helper type. It
 * then resets the helper's card and fetches it. When a card exists, it is shown in the portrait
 * and a click queues a UI state change to a MissionHelperChooseContext carrying the card, the
 * helper and the mission. When no card exists, the portrait is hidden and no click handler is set.
 */
using UnityEngine;
using Cytera.Core;

public class MissionHelperCardFrame : MonoBehaviour
{
	public PortraitCardController portraitCardController;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel battlesLabel;
	public UILabel rewardLabel;
	public UILabel rewardAmount;
	public UILabel typeLabel;

	public UISprite borderSprite;
	public UISprite nameBorderSprite;
	public UISprite rewardBorderSprite;

	public Color wandererColor;
	public Color wandererColorHighlight;

	public Color allyColor;
	public Color allyColorHighlight;

	public GenericButtonHandler buttonHandler;

	private IMissionHelper _helper;
	private MissionOperationInstance _missionEvent;
	private BaseCardInstance _helperCard;

	public void Activate(IMissionHelper helper, MissionOperationInstance missionEvent)
	{
		_helper = helper;
		_missionEvent = missionEvent;

		nameLabel.text = helper.GetName();

		// This chained assignment gives all three borders one color: wandererColor for wanderers,
		// allyColor for every other helper type.
		borderSprite.color = nameBorderSprite.color = rewardBorderSprite.color = (helper.GetHelperType() == HelperType.Wanderer) ? wandererColor : allyColor;
		// The same chaining applies the highlight tint to the name, reward amount, type and reward
		// labels.
		nameLabel.color = rewardAmount.color = typeLabel.color = rewardLabel.color = (helper.GetHelperType() == HelperType.Wanderer) ? wandererColorHighlight : allyColorHighlight;

		typeLabel.text = GameManager.TextManager.GetText((helper.GetHelperType() == HelperType.Wanderer) ? "CAPTION_WANDERER" : "CAPTION_ALLY",true);
		levelLabel.text = GameManager.TextManager.GetText("MISSION_HELPER_LEVEL_TEXT", "HelperLevel", helper.GetLevel().ToString());
		rewardLabel.text = GameManager.TextManager.GetText("MISSION_HELPER_REWARDS_LABEL",true);
		// Wanderers get an empty battles label; every other type shows its battle count through
		// the text template.
		battlesLabel.text = (helper.GetHelperType() == HelperType.Wanderer) ? string.Empty : GameManager.TextManager.GetText("MISSION_HELPER_BATTLE_TEXT", "HelperBattles", helper.GetBattles().ToString());
		rewardAmount.text = helper.PlayerReward().ToString();

		// The card is read after ResetHelperCard, so the frame stores whatever card the helper
		// holds once the reset is done.
		helper.ResetHelperCard();
		_helperCard = helper.GetHelperCard();
		if (_helperCard != null)
		{
			portraitCardController.model = _helperCard;
			buttonHandler.ClickHandler = OnChooseHelper;
		}
		else
		{
			portraitCardController.gameObject.SetActive(false);
			GameLog.Log("[MissionHelper] Helper did not return a valid card!", "BATTLE");
		}

	}

	/// <summary>
	/// This passes the card stored during Activate, not a fresh GetHelperCard result, along with
	/// the helper and mission.
	/// </summary>
	private void OnChooseHelper()
	{
		MissionHelperChooseContext context = new MissionHelperChooseContext(_helperCard, _helper, _missionEvent);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(context));
	}
}
