/*
 * A player change that, when executed, adds the given friend to the friend manager's allies and
 * serializes only that friend's name under the "addFriend" key.
 */
using UnityEngine;

public class AddFriendChange : IPlayerChange
{
	private FriendInstance _friend;

	public AddFriendChange (FriendInstance friend)
	{
		_friend = friend;
	}

	protected override void DoExecute ()
	{
		GameManager.Player.FriendManager().AddAlly(_friend);
	}

	protected override string JsonKey ()
	{
		return "addFriend";
	}

	protected override void DoGenerateJson ()
	{
		dataNode["name"] = _friend.GetName();
	}
}
