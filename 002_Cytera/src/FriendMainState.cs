/*
 * Scene context for the friends main screen in MainScene. On entry it sets the title bar and loads
 * the friend card prefab. It then adds one card per friend under the FriendSceneManager
 * singleton's grid, activates each card with its friend, and lays out the grid.
 */
using UnityEngine;
using Cytera.Core;
using Cytera.LaunchPadFramework;


public class FriendMainState : SceneContext
{
	public FriendMainState ()
	{

	}

	public override SceneContextId ContextId {
		get {
			return SceneContextId.FriendsMain;
		}
	}

	public override string SceneName {
		get {
			return "MainScene";
		}
	}

	public override ISceneManager SceneManager {
		get {
			return sceneMgr;
		}
	}

	/// <summary>
	/// This is read from the singleton on every access, so it always reflects the current
	/// FriendSceneManager.Instance.
	/// </summary>
	private FriendSceneManager sceneMgr {
		get {
			return FriendSceneManager.Instance;
		}
	}

	public override void EnterState (SceneContextId previousContext)
	{
		TitleBar.SetText(GameManager.TextManager.GetText("FRIENDS_MAIN_TITLE",true), null, false);

		// The prefab is loaded once and used as the template for every card added in the loop
		// below.
		GameObject helperCard = (GameObject) Resources.Load("Friends/FriendCardFrame");

		foreach (FriendInstance friend in GameManager.Player.FriendManager().GetFriends())
		{
			GameObject helperObj = NGUITools.AddChild(sceneMgr.friendListGrid.gameObject, helperCard);
			FriendCardFrame helperCardFrame = helperObj.GetComponentInChildren<FriendCardFrame>();
			helperCardFrame.Activate(friend);
		}

		// This call lays out the children just added, so the cards are positioned in grid order
		// rather than left where they were created.
		sceneMgr.friendListGrid.Reposition();
	}
}
