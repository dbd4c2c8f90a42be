/*
 * Reads a line-based level file and turns it into a live Unity scene and a `Level` object. After a
 * header line giving a format version from 5 to 8, the file holds one JSON line each for
 * dependencies, layout and script, plus a Base64 nav line from version 8 on. `BuildLevel` runs as
 * an enumerator in stages. It first loads every named part and furniture asset through a resource
 * service, waiting on a countdown latch. It then instantiates and populates the parts and
 * settings, and finally builds the script commands and nav bytes. `LoadLevel` hands that
 * enumerator to the coroutine service and reports through callbacks, while `LoadLevelSync` and
 * `GetLevelDependencies` drain it or read only the names in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Cytera.Core;

public class LevelLoader
{
	private const int INPUT_VERSION = 8; // This is a JSON verion # for Level files
	private const int MIN_VERSION = 5; // This is the minimun JSON version # for Level files

	/// <summary>
	/// Receives events that carry a stage key plus a done count and a total, sent while part and
	/// furniture loads complete.
	/// </summary>
	public delegate void LevelLoadProgressCallback(BattleLoadProgressEvent evt);
	/// <summary>
	/// Called once when building ends, whether it succeeded or not; check `level.failedToLoad` on
	/// the store passed in.
	/// </summary>
	public delegate void LevelLoadedCallback(LevelLoaderDataStore level);

	/// <summary>
	/// Sets of asset names that a level needs, with parts and furniture kept apart; being sets,
	/// repeated names collapse to one entry.
	/// </summary>
	public class LevelDependencies
	{
		public HashSet<string> levelParts = new HashSet<string>();
		public HashSet<string> furniture = new HashSet<string>();
		
		/// <summary>
		/// Unions both sets in place, so merging the dependencies of several levels gives one list
		/// with no duplicates.
		/// </summary>
		public void Merge(LevelDependencies toAdd) {
			levelParts.UnionWith(toAdd.levelParts);
			furniture.UnionWith(toAdd.furniture);
		}
	}
	
	/// <summary>
	/// Holds all state for one load: the raw JSON lines read from the file, the callbacks, and the
	/// name lists and resource maps that later stages read by index and name.
	/// </summary>
	public class LevelLoaderDataStore
	{
		public string dependsJson;
		public string levelJson;
		public string scriptJson;
		public string navBase64;
		public IResourceService useResourceService;
		public LevelLoadedCallback loadCallback;
		public LevelLoadProgressCallback progressCallback;

		/// <summary>
		/// Set by `LoadHeader`; later stages use it to rewrite asset paths from older formats.
		/// </summary>
		public int lastReadVersion		= 0;
		public GameObject levelContainer;
		public Level level;
		/// <summary>
		/// Filled in file order from the dependency JSON; the layout JSON refers to parts by
		/// position in this list (`partIndex`).
		/// </summary>
		public List<string> partNames = new List<string>();
		/// <summary>
		/// Furniture names in dependency order; each furniture entry's `object` field indexes this
		/// list.
		/// </summary>
		public List<string> objectNames = new List<string>();
		/// <summary>
		/// Keyed by the asset id given back to the load-success callback; `InflateLevel` looks up
		/// templates here by part name.
		/// </summary>
		public Dictionary<string, LevelPart> partResourceMap = new Dictionary<string, LevelPart>();
		public Dictionary<string, UnityEngine.Object> objectResourceMap = new Dictionary<string, UnityEngine.Object>();

		/// <summary>
		/// Drops the name lists, the loaded-asset maps and the service reference once building
		/// ends. The `level`, the container and the raw JSON strings are kept for the caller.
		/// </summary>
		public void Clean()
		{
			partNames.Clear();
			objectNames.Clear();
			partResourceMap.Clear();
			objectResourceMap.Clear();
			useResourceService = null;
		}
	}

	static void LoadHeader(TextReader reader, LevelLoaderDataStore store)
	{
		// Splits the first line on spaces; token 0 must be the format tag and token 1 the version,
		// and at least four tokens are required.
		string[] header = reader.ReadLine().Split(' ');
		if(header.Length < 4 || header[0] != "DM.AUS.CCG.LVL") {
			throw new IOException("Not a valid CCG Level.");
		}
		// `int.Parse` throws on a non-numeric token. Versions are accepted only from `MIN_VERSION`
		// to `INPUT_VERSION` inclusive, so 5 and 8 pass while 4 and 9 throw.
		store.lastReadVersion = int.Parse(header[1]);
		if(store.lastReadVersion > INPUT_VERSION || store.lastReadVersion < MIN_VERSION) {
			throw new IOException("Invalid version number found (" + store.lastReadVersion + ").  Expected " + INPUT_VERSION + ".");
		}
	}
	
	/// <summary>
	/// Starts an asynchronous load: the header and data lines are read at once, then the work runs
	/// as a coroutine and `loadCallback` receives the store when it ends.
	/// </summary>
	public static void LoadLevel(TextReader reader, LevelLoadedCallback loadCallback, LevelLoadProgressCallback progressCallback)
	{
		Stopwatch sw = new Stopwatch();
		sw.Start();
		LevelLoaderDataStore store = new LevelLoaderDataStore();
		store.loadCallback = loadCallback;
		store.progressCallback = progressCallback;

		LoadHeader(reader, store);

		// Lines must be read in this fixed order; the nav line exists only in version 8 files, so
		// older files leave `navBase64` null.
		store.dependsJson = reader.ReadLine();
		store.levelJson = reader.ReadLine();
		store.scriptJson = reader.ReadLine();
		if (store.lastReadVersion >= 8) {
            store.navBase64 = reader.ReadLine();
        }
		
		// Passing `BuildLevel`'s enumerator to the coroutine service lets each `yield return null`
		// spread the loading over several frames.
		ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(BuildLevel(store, sw));
	}

	/// <summary>
	/// Blocking variant that returns the built store directly instead of calling back. It sets no
	/// callbacks, so progress events and the completion call are skipped. The given resource
	/// service is used in place of the one from the service locator.
	/// </summary>
	public static LevelLoaderDataStore LoadLevelSync(TextReader reader, IResourceService resourceService)
	{
		Stopwatch sw = new Stopwatch();
		sw.Start();
		LevelLoaderDataStore store = new LevelLoaderDataStore();
		store.useResourceService = resourceService;

		LoadHeader(reader, store);
		
		store.dependsJson = reader.ReadLine();
		store.levelJson = reader.ReadLine();
		store.scriptJson = reader.ReadLine();
        if (store.lastReadVersion >= 8) {
            store.navBase64 = reader.ReadLine();
        }
		
		store.useResourceService = resourceService;

		// Draining the enumerator runs every stage in this call; `BuildLevel` has already checked
		// for failure, so callers must test `store.level.failedToLoad`.
		IEnumerator ie = BuildLevel(store, sw);
		while(ie.MoveNext()) {
			//Ignore what's going on, we should only ever have sync behavior
		}
		
		store.Clean();
		
		return store;
	}
	
	
	/// <summary>
	/// Lists the part and furniture names a level needs without loading any assets. It reads only
	/// the header, dependency and layout lines and stops before the script and nav lines.
	/// </summary>
	public static LevelDependencies GetLevelDependencies(TextReader reader)
	{
		LevelLoaderDataStore store = new LevelLoaderDataStore();
		LoadHeader(reader, store);
		store.dependsJson = reader.ReadLine();
		store.levelJson = reader.ReadLine();

		// Inflate dependencies
		IEnumerator ie = InflateDependencies(store, false);
		while(ie.MoveNext()) {
			//Ignore what's going on, we should only ever have sync behavior
		}

		// Read the skybox
		object levelData = Utils.MiniJSON.Json.Deserialize(store.levelJson);
		Dictionary<string, object> dictionary = levelData as Dictionary<string, object>;
		Dictionary<string, object> dictionary2 = dictionary["settings"] as Dictionary<string, object>;
		string skyboxName = null;
		if (dictionary2.ContainsKey("skybox")) {
			skyboxName = Utils.MiniJSONUtils.GetStringVal(dictionary2["skybox"], null);
		}
		
		// Creating the final object and populate it
		LevelDependencies deps = new LevelDependencies();
		deps.levelParts.UnionWith(store.partNames);
		deps.furniture.UnionWith(store.objectNames);
		if (skyboxName != null) {
			deps.furniture.Add(skyboxName);
		}
		return deps;
	}

	/// <summary>
	/// Runs the three build stages in order: asset loading, layout, then script and nav. The layout
	/// needs the loaded templates and name lists from the first stage. After each waiting stage it
	/// checks `failedToLoad`; on failure it cleans the store, calls back and stops.
	/// </summary>
	private static IEnumerator BuildLevel(LevelLoaderDataStore store, Stopwatch sw = null)
	{
		store.level = new Level();
		//Gather Dependencies
		IEnumerator ie = InflateDependencies(store, true);
		// Each step of the inner enumerator is passed on as a yield, so callers drive one frame
		// per step.
		while (ie.MoveNext()) {
			yield return null;
		}
		if(sw != null) { GameLog.Log("[LevelLoader] Time to InflateDependencies: " + sw.ElapsedMilliseconds + " ms"); }

		if(store.level.failedToLoad) {
			store.Clean();
			if (store.loadCallback != null) {
				store.loadCallback(store);
			}
			yield break;
		}
		
		//Create the level
		ie = InflateLevel(store.levelJson, store);
		while (ie.MoveNext()) {
			yield return null;
		}

		//Check if we have a failed dependency
		if(store.level.failedToLoad) {
			store.Clean();
			if (store.loadCallback != null) {
				store.loadCallback(store);
			}
			yield break;
		}

		//Add in the Script
		InflateScript(store.scriptJson, store.level.script, store);
		// Add in nav
		store.level.serializedNav = store.navBase64 != null ? Convert.FromBase64String(store.navBase64) : null;

		if(sw != null) { 
			sw.Stop();
			GameLog.Log("[LevelLoader] Time to load level: " + sw.ElapsedMilliseconds + " ms");
		}

		store.Clean();

		if (store.loadCallback != null)
		{
			store.loadCallback(store);
		}
	}

	/// <summary>
	/// Reads the part and object name lists from the dependency JSON. When `initResources` is true
	/// it also requests each asset and waits, first for all parts and then for all furniture, on a
	/// latch sized to the list length.
	/// </summary>
	private static IEnumerator InflateDependencies(LevelLoaderDataStore store, bool initResources)
	{
		object o = Utils.MiniJSON.Json.Deserialize(store.dependsJson);
		Dictionary<string, object> map = o as Dictionary<string, object>;
		List<object> parts = map["partsList"] as List<object>;
		List<object> objs = map["objectList"] as List<object>;

		// Parts first
		CountDownLatch latch = initResources ? new CountDownLatch(parts.Count) : null;
		var resourceService = initResources ? store.useResourceService ?? ServiceLocator.GetService<IResourceService>(true) : null;
		foreach (object part in parts) {
			string partName = Utils.MiniJSONUtils.GetStringVal(part, null);
			if(partName != null) {
				//Temp: Fix up old LevelPart paths
				if(store.lastReadVersion <= 6 && partName.StartsWith("LevelParts/", System.StringComparison.Ordinal)) {
					partName = partName.Substring("LevelParts/".Length);
				}
				store.partNames.Add(partName);
				if(initResources) {
					ResourceId resId = new ResourceId(partName, "Blueprints");
					// The success callback stores the template under the asset id it returns. Any
					// failure cancels the whole latch, which ends the wait early.
					resourceService.LoadResource<LevelPart>(resId, (ResourceId aid, LevelPart resource) => {
						store.partResourceMap[aid.assetId] = resource;
						latch.CountDown();
					}, (ResourceId aid, string errorMSG, bool timedOut, Exception ex) => {
						GameLog.LogError("Failed to load level part '" + aid.assetId + "'. " + errorMSG);
						latch.Cancel();
					});
				}
			} else if(latch != null) {
				latch.CountDown();
			}
		}
		if(latch != null) {
			IEnumerator ie = latch.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);

			int total = parts.Count;
			int remaining = total;
			// Polls the latch once per frame. A progress event is sent only when the count
			// changes: with 10 parts and a count of 7, it reports 3 of 10.
			while (ie.MoveNext() && !latch.Cancelled) {
				if (latch.Count != remaining) {
					if(store.progressCallback != null) {
						remaining = latch.Count;
						store.progressCallback(new BattleLoadProgressEvent("BATTLE_LOADING_LEVELPARTS", total - remaining, total));
					}
				}
				yield return null;
			}
			// A failed or timed-out load marks the level failed and skips the furniture stage;
			// `BuildLevel` then stops before building the layout.
			if(latch.Cancelled || latch.TimedOut) {
				GameLog.LogError("Timed out or error loading level parts...");
				store.level.failedToLoad = true;
				yield break;
			} 
			if(store.progressCallback != null) {
				store.progressCallback(new BattleLoadProgressEvent("BATTLE_LOADING_LEVELPARTS", total, total));
			}
		}

		// Then furniture
		CountDownLatch latch2 = initResources ? new CountDownLatch(objs.Count) : null;
		foreach (object o2 in objs) {
			string furnitureName = Utils.MiniJSONUtils.GetStringVal(o2, null);
			if(!string.IsNullOrEmpty(furnitureName)) {
				store.objectNames.Add(furnitureName);
				if(initResources) {
					ResourceId resId2 = new ResourceId(furnitureName, "Furniture");
					// Start loading the object (with shaders!)
					resourceService.LoadResource<UnityEngine.Object>(resId2, (ResourceId aid, UnityEngine.Object resource) => {
						store.objectResourceMap[aid.assetId] = resource;
						latch2.CountDown();
					}, (ResourceId aid, string errorMSG, bool timedOut, Exception ex) => {
						GameLog.LogError("Failed to load level object '" + aid.assetId + "'. " + errorMSG);
						latch2.Cancel();
					});
				}
			} else if(latch2 != null) {
				latch2.CountDown();
			}
		}
		if(latch2 != null) {
			IEnumerator ie = latch2.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);
			
			int total = objs.Count;
			int remaining = total;
			while (ie.MoveNext() && !latch2.Cancelled) {
				if (latch2.Count != remaining) {
					if(store.progressCallback != null) {
						remaining = latch2.Count;
						store.progressCallback(new BattleLoadProgressEvent("BATTLE_LOADING_PROPS", total - remaining, total));
					}
				}
				yield return null;
			}
			if(latch2.Cancelled || latch2.TimedOut) {
				GameLog.LogError("Timed out or error loading level furniture...");
				store.level.failedToLoad = true;
				yield break;
			}
			if(store.progressCallback != null) {
				store.progressCallback(new BattleLoadProgressEvent("BATTLE_LOADING_PROPS", total, total));
			}
		}
	}
	
	/// <summary>
	/// Creates a root `GameObject` and places an instance of each listed part under it, then
	/// applies lighting and fog settings and loads the skybox.
	/// </summary>
	private static IEnumerator InflateLevel(string json, LevelLoaderDataStore store)
	{
		store.levelContainer = new GameObject("LevelContainer");
		Level level = store.level;

		object levelDataO = Utils.MiniJSON.Json.Deserialize(json);
		Dictionary<string, object> levelJson = levelDataO as Dictionary<string, object>;
		List<object> parts = levelJson["parts"] as List<object>;
		foreach (object partJsonObj in parts)
		{
			Dictionary<string, object> partJson = partJsonObj as Dictionary<string, object>;
			int partIndex = Utils.MiniJSONUtils.GetIntVal(partJson["partIndex"], 0);
			// `partIndex` selects from `partNames` and defaults to 0 when unreadable. A name
			// absent from `partResourceMap` makes the dictionary indexer throw, while a stored
			// null template marks the level failed.
			string partName = store.partNames[partIndex];
			LevelPart partTemplate = store.partResourceMap[partName];
			if(partTemplate == null)
			{
				store.level.failedToLoad = true;
				GameLog.LogError("Error loading level part: " + partName);
				yield break;
			}
			// Parts are instantiated and populated in file order; connection links in
			// `PopulatePart` can refer only to parts already added.
			LevelPart part = UnityEngine.Object.Instantiate(partTemplate) as LevelPart;
			part.originalPrefabAssetPath = partName;
			part.transform.parent = store.levelContainer.transform;
			PopulatePart(partJson, part, level, store);
		}

		Dictionary<string, object> settings = levelJson["settings"] as Dictionary<string, object>;
		
		if (settings.ContainsKey("ambientColor")) {
			List<object> colorData = (List<object>) settings["ambientColor"];
			// Colors are read as RGBA lists; components default to 0 and alpha to 1 when a value
			// is unreadable.
			level.ambientColor = new UnityEngine.Color(Utils.MiniJSONUtils.GetFloatVal(colorData[0], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[1], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[2], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[3], 1));
		}
		if (settings.ContainsKey("fogColor")) {
			List<object> colorData = (List<object>) settings["fogColor"];
			level.fogColor = new UnityEngine.Color(Utils.MiniJSONUtils.GetFloatVal(colorData[0], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[1], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[2], 0), Utils.MiniJSONUtils.GetFloatVal(colorData[3], 1));
		}
		level.fogDensity = Utils.MiniJSONUtils.GetFloatVal(settings["fogDensity"], 0.01f);
		level.useFog = Utils.MiniJSONUtils.GetBoolVal(settings["useFog"], false);

		if (settings.ContainsKey("skybox")) {
			// The skybox is loaded on its own latch of one; a timeout or error marks the level
			// failed, and since this is the last stage nothing is built after it.
			IResourceService resourceService = store.useResourceService ?? ServiceLocator.GetService<IResourceService>(true);
			ResourceId resId2 = new ResourceId(Utils.MiniJSONUtils.GetStringVal(settings["skybox"], null), "Furniture");
			CountDownLatch latch = new CountDownLatch(1);
			resourceService.LoadResource<GameObject>(resId2, (ResourceId aid, GameObject resource) => {
				level.skybox = resource;
				latch.CountDown();
			}, (ResourceId aid, string errorMSG, bool timedOut, Exception ex) => {
				GameLog.LogError("Failed to load skybox '" + aid.assetId + "'. " + errorMSG);
				latch.Cancel();
			});
			
			// Wait
			IEnumerator ie = latch.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);
			while (ie.MoveNext()) {
				yield return null;
			}
			if (latch.TimedOut || latch.Cancelled) {
				GameLog.LogError("Timed out or error loading level skybox.");
				store.level.failedToLoad = true;
			}
		}
	}
	
	/// <summary>
	/// Applies one part's saved data in this order: name, transform, connections, furniture, spawns
	/// and camera marks. The part is added to `level.parts` last, so its own connections cannot
	/// link back to it.
	/// </summary>
	private static void PopulatePart(IDictionary<string, object> partJson, LevelPart levelPart, Level level, LevelLoaderDataStore store)
	{
		if (partJson.ContainsKey("name")) {
			levelPart.name = Utils.MiniJSONUtils.GetStringVal(partJson["name"], "- unnamed -");
		}
		InflateTransform(partJson["transform"] as Dictionary<string, object>, levelPart.gameObject);
		InflateConnections(levelPart, partJson["conns"] as List<object>, level);
		InflateFurniture(levelPart, partJson["furni"] as List<object>, store);
		InflateEnemySpawns(levelPart, partJson["spawns"] as List<object>);
		InflateCameraMarks(levelPart, partJson["marks"] as List<object>);
		level.parts.Add(levelPart);
	}

	/// <summary>
	/// Builds a sorted name with a three-digit index. For index 7 and name "Room": "7_Room", then
	/// "07_Room", then "007_Room", and finally "part_007_Room". Index 42 gets one zero, and 100 or
	/// above gets none.
	/// </summary>
	public static void RenamePart(UnityEngine.Object go, int index)
	{
		go.name = index + "_" + go.name;
		if (index < 10) {
			go.name = "0" + go.name;
		}
		if (index < 100) {
			go.name = "0" + go.name;
		}
		go.name = "part_" + go.name;
	}

	/// <summary>
	/// Missing keys fall back to zero position, unit scale and identity rotation; "T", "S" and "R"
	/// hold the local translation, scale and rotation.
	/// </summary>
	private static void InflateTransform(IDictionary<string, object> transform, GameObject gameObject)
	{
		gameObject.transform.localPosition = transform.ContainsKey("T") ? LevelLoader.InflateVector3(transform["T"] as List<object>) : UnityEngine.Vector3.zero;
		gameObject.transform.localScale = transform.ContainsKey("S") ? LevelLoader.InflateVector3(transform["S"] as List<object>) : UnityEngine.Vector3.one;
		gameObject.transform.localRotation = transform.ContainsKey("R") ? LevelLoader.InflateQuaternion(transform["R"] as List<object>) : UnityEngine.Quaternion.identity;
	}

	private static UnityEngine.Vector3 InflateVector3(IList<object> vals)
	{
		UnityEngine.Vector3 result;
		result.x = Utils.MiniJSONUtils.GetFloatVal(vals[0], 0);
		result.y = Utils.MiniJSONUtils.GetFloatVal(vals[1], 0);
		result.z = Utils.MiniJSONUtils.GetFloatVal(vals[2], 0);
		return result;
	}

	/// <summary>
	/// Components are copied as stored (x, y, z, w) with no normalisation; an unreadable component
	/// becomes 0.
	/// </summary>
	private static UnityEngine.Quaternion InflateQuaternion(IList<object> vals)
	{
		UnityEngine.Quaternion result;
		result.x = Utils.MiniJSONUtils.GetFloatVal(vals[0], 0);
		result.y = Utils.MiniJSONUtils.GetFloatVal(vals[1], 0);
		result.z = Utils.MiniJSONUtils.GetFloatVal(vals[2], 0);
		result.w = Utils.MiniJSONUtils.GetFloatVal(vals[3], 0);
		return result;
	}

	/// <summary>
	/// Connections are matched to the part's own connections by name, and unknown names are
	/// skipped. Links are set on both ends, and only to an earlier part whose index is below
	/// `level.parts.Count`. A connection that already has a link keeps it.
	/// </summary>
	private static void InflateConnections(LevelPart levelPart, List<object> conns, Level level)
	{
		foreach (object o in conns) {
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			string connName = Utils.MiniJSONUtils.GetStringVal(dictionary["name"]); 
			Connection connection = levelPart.GetConnectionByName(connName);
			if (connection == null) {
				continue;
			}
			// `Enum.Parse` throws if the mode string is not a `FillMode` name.
			connection.fillMode = (Connection.FillMode)Enum.Parse(typeof(Connection.FillMode), Utils.MiniJSONUtils.GetStringVal(dictionary["mode"]));
			// `autoOpen` is true when the key is absent, or when its value cannot be read as a
			// bool.
			connection.autoOpen = !dictionary.ContainsKey("autoOpen") || Utils.MiniJSONUtils.GetBoolVal(dictionary["autoOpen"], true);
			if (dictionary.ContainsKey("wallIndex")) {
				connection.wallIndex = Utils.MiniJSONUtils.GetIntVal(dictionary["wallIndex"], 0);
			}
			if (dictionary.ContainsKey("linkPart")) {
				int linkPartIndex = Utils.MiniJSONUtils.GetIntVal(dictionary["linkPart"], -1);
				if (linkPartIndex != -1 && connection.linkedConnection == null && linkPartIndex < level.parts.Count) {
					string otherConnName = Utils.MiniJSONUtils.GetStringVal(dictionary["linkConn"]);
					Connection otherConnection = level.parts[linkPartIndex].GetConnectionByName(otherConnName);
					if (otherConnection != null) {
						connection.linkedConnection = otherConnection;
						otherConnection.linkedConnection = connection;
					}
				}
			}
		}
		// Called once, after every connection of this part has been set.
		levelPart.ApplyConnections();
	}

	/// <summary>
	/// Attaches each furniture entry to the part by looking up its asset from the object index.
	/// Entries with no `object` key, no loaded asset or an asset that is not a `GameObject` are
	/// logged and skipped rather than failing the level.
	/// </summary>
	private static void InflateFurniture(LevelPart levelPart, List<object> furni, LevelLoaderDataStore store)
	{
		foreach (object o in furni) {
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			if (!dictionary.ContainsKey("object")) {
				continue;
			}
			int objectIndex = Utils.MiniJSONUtils.GetIntVal(dictionary["object"], 0);
			string objectName = store.objectNames[objectIndex];
			if (!store.objectResourceMap.ContainsKey(objectName)) {
				UnityEngine.Debug.LogError("Referenced furniture not found: " + objectName + "  In part: " + levelPart.name);
				continue;
			}
			UnityEngine.Object objReference = store.objectResourceMap[objectName];
			if (!(objReference is GameObject)) {
				UnityEngine.Debug.LogError("Referenced furniture not GameObject: " + objectName + "  In part: " + levelPart.name);
				continue;
			}
			PlacedFurniture placedFurniture = levelPart.AttachNewFurniture(objReference);
			placedFurniture.originalPrefabAssetPath = objectName;
			if (dictionary.ContainsKey("transform")) {
				InflateTransform(dictionary["transform"] as Dictionary<string, object>, placedFurniture.gameObject);
			}
			if (dictionary.ContainsKey("name")) {
				placedFurniture.name = Utils.MiniJSONUtils.GetStringVal(dictionary["name"], null);
			}
			if (dictionary.ContainsKey("hide")) {
				placedFurniture.hideAtStart = Utils.MiniJSONUtils.GetBoolVal(dictionary["hide"], false);
			}
			if (dictionary.ContainsKey("defaultAnim")) {
				placedFurniture.defaultAnimationName = Utils.MiniJSONUtils.GetStringVal(dictionary["defaultAnim"], null);
				// The default animation plays only on the first `Animation` component found among
				// the children; with no such component, the name is stored but nothing plays.
				UnityEngine.Animation firstAnimation = placedFurniture.GetComponentInChildren<UnityEngine.Animation>();
				if(firstAnimation != null && placedFurniture.defaultAnimationName != null)
				{
					firstAnimation.Play(placedFurniture.defaultAnimationName);
				}
			}
		}
	}

	/// <summary>
	/// Creates one child object with an `EnemySpawn` component for each entry that has both a name
	/// and a type. An unknown type string makes `Enum.Parse` throw.
	/// </summary>
	private static void InflateEnemySpawns(UnityEngine.Component levelPart, List<object> spawns)
	{
		foreach (object o in spawns) {
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			if (!dictionary.ContainsKey("name") || !dictionary.ContainsKey("type")) {
				continue;
			}
			GameObject gameObject = new GameObject(Utils.MiniJSONUtils.GetStringVal(dictionary["name"], null), new Type[]
			                                       	{
			                                       		typeof(EnemySpawn)
				});
			gameObject.transform.SetParentWithoutTransforming(levelPart.transform);
			gameObject.GetComponent<EnemySpawn>().type = (EnemySpawn.SpawnSize)Enum.Parse(typeof(EnemySpawn.SpawnSize), Utils.MiniJSONUtils.GetStringVal(dictionary["type"], null));
			if (dictionary.ContainsKey("transform")) {
				InflateTransform(dictionary["transform"] as Dictionary<string, object>, gameObject);
			}
		}
	}

	/// <summary>
	/// Creates one child object with a `CameraMark` for each named entry, applying the saved
	/// transform when present.
	/// </summary>
	private static void InflateCameraMarks(UnityEngine.Component levelPart, List<object> marks)
	{
		foreach (object mark in marks) {
			Dictionary<string, object> dictionary = mark as Dictionary<string, object>;
			if (!dictionary.ContainsKey("name")) {
				continue;
			}
			GameObject gameObject = new GameObject(Utils.MiniJSONUtils.GetStringVal(dictionary["name"], null), new Type[]
			                                       	{
			                                       		typeof(CameraMark)
				                                    });
			gameObject.transform.SetParentWithoutTransforming(levelPart.transform);
			if (dictionary.ContainsKey("transform")) {
				InflateTransform(dictionary["transform"] as Dictionary<string, object>, gameObject);
			}
		}
	}

	/// <summary>
	/// Turns the script JSON array into `ScriptCommand` objects added in order. Each argument may
	/// set any mix of the typed value fields present in its dictionary; absent ones are left
	/// untouched. An unknown instruction type makes `Enum.Parse` throw.
	/// </summary>
	private static void InflateScript(string json, ICollection<ScriptCommand> script, LevelLoaderDataStore store)
	{
		object scriptData = Utils.MiniJSON.Json.Deserialize(json);
		List<object> commandsJson = scriptData as List<object>;
		foreach (object o in commandsJson) {
			Dictionary<string, object> dictionary = (Dictionary<string, object>) o;
			ScriptCommand scriptCommand = new ScriptCommand();
			scriptCommand.type = (ScriptCommand.InstructionType)Enum.Parse(typeof(ScriptCommand.InstructionType), Utils.MiniJSONUtils.GetStringVal(dictionary["type"]));
			if (dictionary.ContainsKey("args")) {
				List<object> arguments = (List<object>) dictionary["args"];
				foreach (object arg in arguments) {
					SerializableArg serializableArg = new SerializableArg();
					scriptCommand.args.Add(serializableArg);
					Dictionary<string, object> dictionary2 = (Dictionary<string, object>) arg;
					serializableArg.key = Utils.MiniJSONUtils.GetStringVal(dictionary2["key"]);
					if (dictionary2.ContainsKey("float")) {
						serializableArg.floatValue = Utils.MiniJSONUtils.GetFloatVal(dictionary2["float"], 0);
					}
					if (dictionary2.ContainsKey("string")) {
						serializableArg.stringValue = Utils.MiniJSONUtils.GetStringVal(dictionary2["string"], null);
					}
					if (dictionary2.ContainsKey("int")) {
						serializableArg.intValue = Utils.MiniJSONUtils.GetIntVal(dictionary2["int"], 0);
					}
					if (dictionary2.ContainsKey("bool")) {
						serializableArg.boolValue = Utils.MiniJSONUtils.GetBoolVal(dictionary2["bool"], false);
					}
					if (dictionary2.ContainsKey("color")) {
						List<object> list = (List<object>) dictionary2["color"];
						serializableArg.colorValue = new UnityEngine.Color(Utils.MiniJSONUtils.GetFloatVal(list[0], 0), Utils.MiniJSONUtils.GetFloatVal(list[1], 0), Utils.MiniJSONUtils.GetFloatVal(list[2], 0), Utils.MiniJSONUtils.GetFloatVal(list[3], 1));
					}
					if (dictionary2.ContainsKey("vec2")) {
						List<object> list2 = (List<object>) dictionary2["vec2"];
						serializableArg.vec2Value = new UnityEngine.Vector2(Utils.MiniJSONUtils.GetFloatVal(list2[0], 0), Utils.MiniJSONUtils.GetFloatVal(list2[1], 0));
					}
					if (dictionary2.ContainsKey("vec3")) {
						List<object> list3 = (List<object>) dictionary2["vec3"];
						serializableArg.vec3Value = new UnityEngine.Vector3(Utils.MiniJSONUtils.GetFloatVal(list3[0], 0), Utils.MiniJSONUtils.GetFloatVal(list3[1], 0), Utils.MiniJSONUtils.GetFloatVal(list3[2], 0));
					}
				}
			}
			// For version 5 data only, a dialog portrait id beginning with "portraits/" has that
			// prefix removed. For example "portraits/guard" is stored back as "guard".
			if(scriptCommand.type == ScriptCommand.InstructionType.ShowDialogText && store.lastReadVersion == 5 && SerializableArgListUtils.ContainsKey(scriptCommand.args, "portrait")) {
				// Old buggy data, started at version 6
				string portraitId = SerializableArgListUtils.Get(scriptCommand.args, "portrait").stringValue;
				if(!string.IsNullOrEmpty(portraitId) && portraitId.StartsWith("portraits/", System.StringComparison.Ordinal)) {
					portraitId = portraitId.Substring("portraits/".Length);
					SerializableArgListUtils.AddOrUpdate(scriptCommand.args, "portrait", portraitId);
				}
			}
			script.Add(scriptCommand);
		}
	}
}
