/*
 * Post-battle panel for the mission helper. It shows the helper's name, level, player reward and
 * helper bonus, and sets up the shared MissionCompleteFrame buttons by helper type. Allies get a
 * single right button that advances. For other types, the ally-conversion section is shown: the
 * left button advances, and the right button queues an AddFriendTransaction for the helper and
 * then advances. Every path ends in MissionCompleteFrame.ShowRewardsFrame.
 */
using UnityEngine;

public class MissionHelperRewardsFrame : InitDependentMonoBehavior
{
	public PortraitCardController portraitCardController;
	public MissionHelperCardFrame helperCardFrame;
	public GameObject ContentContainer;
	public GameObject MisisonHelperContainer;
	public GameObject ConvertAllyContainer;
	public UILabel helperNameLabel;
	public UILabel helperLevelLabel;
	public UILabel playerRewardLabel;
	public UILabel playerRewardAmount;
	public UILabel helperBonusAmount;
	public UILabel allyText;
	public UILabel allyCTA;

	private IMissionHelper _missionHelper;

	/// <summary>
	/// These are the local positions of the content container: y 90 for allies and y 120 for other
	/// types, which also show the conversion container.
	/// </summary>
	private Vector3 contentContainerAlly = new Vector3(0, 90, 0);
	private Vector3 contentContainerWanderer = new Vector3(0, 120, 0);

	public void Activate(PVEBattleContext battleContext)
	{
		// The helper is stored here so the click handlers below use the same helper shown on the
		// panel.
		_missionHelper = battleContext.GetMissionHelper();

		BaseCardInstance helperCard = _missionHelper.GetHelperCard();

		helperNameLabel.text = _missionHelper.GetName();
		helperLevelLabel.text = GameManager.TextManager.GetText("BATTLE_COMP_HELPER_LEVEL_TEXT", "HelperLevel", _missionHelper.GetLevel().ToString());

		playerRewardLabel.text = GameManager.TextManager.GetText("BATTLE_COMP_HELPER_BONUS",true);
		playerRewardAmount.text = _missionHelper.PlayerReward().ToString();
		helperBonusAmount.text = GameManager.TextManager.GetText("BATTLE_COMP_HELPER_REWARDS", "HelperBonus", _missionHelper.HelperReward().ToString());


		portraitCardController.model = helperCard;
		// Only Ally takes this branch; Wanderer and any other helper type take the else branch.
		if (_missionHelper.GetHelperType() == HelperType.Ally)
		{
			ConvertAllyContainer.SetActive(false);

			ContentContainer.transform.localPosition = contentContainerAlly;

			// The left button is hidden, leaving advance as the only choice.
			MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.SetActive(false);
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.SetActive(true);

			string next = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_ALLY_NEXT", true);
			// Both the Unlock and Lock states get the same text, so the label stays the same
			// whichever state the button shows.
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, next);
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, next);

			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(NextScreen));

		}
		else
		{
			ConvertAllyContainer.SetActive(true);

			ContentContainer.transform.localPosition = contentContainerWanderer;

			allyText.text = GameManager.TextManager.GetText("BATTLE_COMP_ALLIES_DESC", true);

			allyCTA.text = GameManager.TextManager.GetText("BATTLE_COMP_ALLIES_CTA", true);

			// Both buttons are shown: the left one advances without inviting, and the right one
			// invites first.
			MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.SetActive(true);
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.SetActive(true);

			string no = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_ALLY_NO", true);
			MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, no);
			MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, no);
			MissionCompleteFrame.Instance._LeftButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(NextScreen));

			string yes = GameManager.TextManager.GetText("BATTLE_COMP_BUTTON_ALLY_YES", true);
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Unlock, yes);
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetText(ButtonType.Lock, yes);
			// The right button gets InviteAndNextScreen, which is the only path here that adds the
			// helper as a friend.
			MissionCompleteFrame.Instance._RightButtonAdapter.CreatedObject.GetComponent<ButtonWidgetSource>().SetHandler(new GenericClickHandler(InviteAndNextScreen));

		}
	}

	protected void NextScreen()
	{
		MissionCompleteFrame.Instance.ShowRewardsFrame();
	}

	protected void InviteAndNextScreen()
	{
		// The friend is built from the stored helper. NextScreen runs right after the transaction
		// is queued, without waiting on any result.
		FriendInstance addedFriend = new FriendInstance(_missionHelper);

		AddFriendTransaction transaction = new AddFriendTransaction(addedFriend);
		GameManager.TransactionManager.QueueTransaction(transaction);

		NextScreen();


	}
}
