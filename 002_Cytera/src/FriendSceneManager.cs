/*
 * Holds the friend list container and grid, exposing the last awakened instance statically.
 */
using UnityEngine;

public class FriendSceneManager : ISceneManager
{
	public GameObject friendListContainer;
	public UIGrid friendListGrid;

	private static FriendSceneManager _instance;

	public static FriendSceneManager Instance { get { return _instance; } }
    protected override void DoAwake() { _instance = this; }
}
