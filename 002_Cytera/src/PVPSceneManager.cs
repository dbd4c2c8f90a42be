/*
 * Scene-wide access point for PvP frames. DoAwake stores the instance in a static field, so
 * Instance is null before that. PVPMainFrame builds the main frame from its prefab as a child on
 * first use, and SwapFrames tracks the single frame currently shown.
 */
using UnityEngine;
using Cytera.Valrevex.Common.DataModel;

public class PVPSceneManager : ISceneManager
{
	public ActivatableIDMonoBehavior mainFramePrefab;
	public GameObject crateConfirmContainer;
	public PVPCrateConfirmFrame crateConfirmFrame;
	public GameObject crateOpenContainer;
	public CrateOpenFrame crateOpenFrame;
	public GameObject shieldSelectContainer;
	public PVPShieldSelectFrame shieldSelectFrame;
	
	private ActivatableIDMonoBehavior _mainFrame;
	private GameObject _showingFrame;
	private static PVPSceneManager _instance;

	public static PVPSceneManager Instance
	{
		get { return _instance; }
	}
	
	protected override void DoAwake ()
	{
		_instance = this;
	}
	
	public ActivatableIDMonoBehavior PVPMainFrame
	{
		get
		{
			if(_mainFrame == null)
			{
				//create new child
				GameObject child = NGUITools.AddChild(gameObject, mainFramePrefab.gameObject);
				_mainFrame = child.GetComponent<ActivatableIDMonoBehavior>();
			}
			return _mainFrame;
		}
	}

	/// <summary>
	/// Hides the main frame and the frame shown last, then shows newFrame.
	/// </summary>
	public void SwapFrames(GameObject newFrame)
	{
		// PVPMainState passes the main frame itself, which is hidden here and then shown again
		// below as the current frame.
		PVPMainFrame.gameObject.SetActive(false);
		if (_showingFrame != null)
		{
			_showingFrame.SetActive(false);
		}
		_showingFrame = newFrame;
		_showingFrame.SetActive(true);
	}

}
