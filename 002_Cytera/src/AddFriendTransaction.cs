/*
 * Wraps a single AddFriendChange in a player transaction that is not server-bound, keyed
 * "addFriend" and adding no JSON of its own.
 */
using UnityEngine;

public class AddFriendTransaction : IPlayerTransaction
{
	public AddFriendTransaction (FriendInstance friend) : base(false)
	{
		_serverBound = false;
		
		IPlayerChange change = new AddFriendChange(friend);
		AddChange(change);
	}
	
	protected override string JsonKey ()
	{
		return "addFriend";
	}
	
	protected override void DoGenerateJson ()
	{
	}
}
