/*
 * Fills one friend card frame from a FriendInstance, keeping it in friendInstance: the name, the
 * localized level and battle-count labels, and the helper card shown in the card widget after a
 * reset.
 */
using UnityEngine;

public class FriendCardFrame : MonoBehaviour {

	public CardInstanceWidgetAdapter CardWidget = null;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel battlesLabel;
	public FriendInstance friendInstance;


	public void Activate(FriendInstance friend)
	{
		friendInstance = friend;
		nameLabel.text = friendInstance.GetName();
		levelLabel.text = GameManager.TextManager.GetText("FRIENDS_CARD_LEVEL", "FriendLevel", friendInstance.GetLevel().ToString());
		battlesLabel.text = GameManager.TextManager.GetText("FRIENDS_CARD_BATTLES", "FriendBattles", friendInstance.GetBattles().ToString());

		friendInstance.ResetHelperCard();
		CardWidget.SetCard(friendInstance.GetHelperCard( false, null ) );
	}
}
