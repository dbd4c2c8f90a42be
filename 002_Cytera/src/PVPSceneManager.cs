using UnityEngine;
using Cytera.Valrevex.Common.DataModel;

public class PVPSceneManager : ISceneManager
{
	public ActivatableIDMonoBehavior mainFramePrefab;
	
	private ActivatableIDMonoBehavior _mainFrame;
	private static PVPSceneManager _instance;

	public static PVPSceneManager Instance
	{
		get { return _instance; }
	}
	
	protected override void DoAwake ()
	{
		// The last scene manager to wake becomes the static instance.
		_instance = this;
	}
	
	public ActivatableIDMonoBehavior PVPMainFrame
	{
		get
		{
			// The main frame is instantiated from the prefab on first access and reused after
			// that.
			if(_mainFrame == null)
			{
				//create new child
				GameObject child = NGUITools.AddChild(gameObject, mainFramePrefab.gameObject);
				_mainFrame = child.GetComponent<ActivatableIDMonoBehavior>();
			}
			return _mainFrame;
		}
	}

}
