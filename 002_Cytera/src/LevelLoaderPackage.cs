/*
 * Loads one level file asynchronously and reports back through a callback. Execute fetches the
 * text asset from the Levels resource group and parses it with LevelLoader, forwarding progress
 * events to the battle event manager. When parsing completes, it stores the resulting data and
 * passes this package to the callback. Level and Store are only meaningful after that callback,
 * since Level dereferences the stored data.
 */
using System;
using System.IO;
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class LevelLoaderPackage
{

	private readonly string _levelFileName;
	/// <summary>
	/// Order is only stored and exposed; this class does not use it.
	/// </summary>
	private readonly int _order;
	private readonly LevelPackageLoadedCallback _callback;
	private LevelLoader.LevelLoaderDataStore _store;


	public LevelLoaderPackage(string levelFileName, int order, LevelPackageLoadedCallback callback)
	{
		_levelFileName = levelFileName;
		_order = order;
		_callback = callback;
	}


	public void Execute()
	{
		IResourceService resService = ServiceLocator.GetService<IResourceService>();

		GameLog.Log("Loading level file: " + _levelFileName, "RESOURCES");
		BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_LEVEL", 1, 1));

		resService.LoadResource<TextAsset>(new ResourceId(_levelFileName, "Levels"),
			delegate(ResourceId id, TextAsset resource)
			{
				using (TextReader reader = new StringReader(resource.text))
				{
					LevelLoader.LoadLevel(reader, LevelLoaded,
						delegate(BattleLoadProgressEvent evt)
						{
							BattleHelper.BattleEventManager.QueueEvent(evt);
						});
				}
			},
			delegate(ResourceId id, string errorMSG, bool timedOut, Exception ex)
			{
				GameLog.LogError("Failed to locate level: " + _levelFileName + "  " + errorMSG);
				GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent("Unable to load level file!",
					"Unable to load level file!\n" + errorMSG));
			});
	}


	private void LevelLoaded(LevelLoader.LevelLoaderDataStore store)
	{
		_store = store;
		_callback(this);
	}


	public string LevelFileName
	{
		get { return _levelFileName; }
	}


	public int Order
	{
		get { return _order; }
	}


	public Level Level
	{
		get { return _store.level; }
	}

	public LevelLoader.LevelLoaderDataStore Store
	{
		get { return _store; }
	}
}
