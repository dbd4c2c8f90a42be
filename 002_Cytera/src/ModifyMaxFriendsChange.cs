/*
 * A reward change that adjusts the player's maximum friend count by the inherited _delta when
 * executed. The JSON key carries the sign and the payload carries only the magnitude. It also
 * supplies the reward title, description, icon and prefab name for display.
 */
using UnityEngine;

public class ModifyMaxFriendsChange : ISimpleDeltaChange
{
	public ModifyMaxFriendsChange ()
	{

	}
	
	protected override void DoExecute ()
	{
		GameManager.Player.FriendManager().ModifyMaxFriends(_delta);
	}

	protected override string JsonKey ()
	{
		// Zero counts as subtract; for example, a _delta of -2 yields "subtractMaxHelpers" with a
		// delta of 2.
		return _delta > 0 ? "addMaxHelpers" : "subtractMaxHelpers";
	}

	protected override void DoGenerateJson ()
	{
		dataNode["delta"] = Mathf.Abs(_delta);
	}

	public override string Title ()
	{
		// The title uses the signed delta, so a negative change shows its minus sign.
		return GameManager.TextManager.GetText("REWARD_DESC_MAX_FRIENDS", "Amount", _delta.ToString());
	}

	public override string Description ()
	{
		return GameManager.TextManager.GetText("REWARD_DESC_MAX_FRIENDS_DETAIL", true);
	}

	public override bool HasSeen()
	{
		return true;
	}

	public override void ApplyToWidget(UIWidget widget)
	{
		// Only UISprite widgets get the icon; any other widget type is left unchanged.
		UISprite sprite = widget as UISprite;
		if (sprite != null) {
			sprite.spriteName = "ui_crewsymbol";
		}
	}

	public override string PrefabName()
	{
		return "GenericRewardPrefab";
	}
}
