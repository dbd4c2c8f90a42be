/*
 * Builds the resource tree that ASyncResourceService uses to find asset bundles, from one of two
 * sources chosen by the USE_CDN setting. In local mode, SetDeviceResourceTree builds nodes whose
 * paths are under StreamingAssets. Levels and paper dolls are added at once, blueprints arrive
 * through a coroutine that reads a manifest, and most other categories create their nodes only
 * when an asset is first requested and missing. In CDN mode, a command fetches a list of names,
 * URLs and CRCs, and SetCDNData sorts each entry into a category node by path prefix. In both
 * modes most bundles depend on a shared shaders bundle that is never cleaned up.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Net;

using JsonFx.Json;
using Json=JsonFx.Json;

using Cytera.Core; 

public static class SWResourceServiceUtil
{
	/// <summary>
	/// Completion callback stored by InitResourceService and invoked once the tree is ready, right
	/// away in local mode or on command success in CDN mode.
	/// </summary>
	static OnCompleteDelegate OnComplete;
	// these are key = asset name, value = asset download URL (or identifier)
	private static readonly Dictionary<string, string> resourceUrls = new Dictionary<string, string>();
	/// <summary>
	/// CRC for each asset name, filled alongside resourceUrls; every name in one has an entry in
	/// the other.
	/// </summary>
	private static readonly Dictionary<string, int> resourceCrcs = new Dictionary<string, int>();
	/// <summary>
	/// True once the local (StreamingAssets) tree has been installed; false in CDN mode.
	/// </summary>
	public static bool localResources = false;

	public static void InitResourceService(ASyncResourceService resourceService, OnCompleteDelegate onComplete)
	{
		// Stored before either branch runs, because the CDN branch calls it later from the
		// command's success delegate.
		OnComplete = onComplete;

		if (Cytera.Core.Configure.GetBool("USE_CDN", false)) // If We Are Using CDN Files To Get Resources
		{
			SWResourceServiceUtil.InitCDNResourceTree();
			// Set right after the command starts, before any CDN data has arrived.
			localResources = false; 
		}	
		else // Else We Are Using A Local Files To Get Resources
		{
			// Old StreamingAssets files have been cleaned off the device, so clean off the resource cache.
			Caching.CleanCache();
				
			SWResourceServiceUtil.SetDeviceResourceTree(resourceService);
				
			// Move On
			OnComplete();
			// OnComplete runs before this assignment, so code inside the callback still sees the
			// previous value of localResources.
			localResources = true; 
		}
	}

	/// <summary>
	/// Installs a fresh CategoryMapNode root on the service and fills it from game data and fixed
	/// folder names. Every bundle path is Application.streamingAssetsPath plus a category folder
	/// plus the asset name plus ".unity3d", so for example level "arena1" maps to
	/// ".../Levels/arena1.unity3d". Categories with missing callbacks add a child the first time a
	/// lookup misses, which means bundles need not be listed in advance.
	/// </summary>
	private static AbstractResourceNode SetDeviceResourceTree(ASyncResourceService service)
	{
		string bundlePath = string.Empty;
		
		// StreamingAssetsPath File Path
		{
			bundlePath = bundlePath + Application.streamingAssetsPath;
		}

		// The shaders asset bundle forms the basis for building a dependency tree, make sure to get it right.

		var rootNode = new CategoryMapNode("root");
		service.SetResourceRoot(rootNode);

		var levelNode = new NameMapNode("levelNode", "Levels");
		rootNode.AddChild(levelNode);

		// generate level and level prototype nodes
		DataManager dataManager = GameManager.DataManager;

		// Levels come from every level pool; the same level can appear in several pools, which is
		// why addedLevels is tracked.
		ICollection<LevelPoolPrototype> levelPools = dataManager.GetLevelPools().Values;
		var addedLevels = new List<string>();
		foreach (LevelPoolPrototype pool in levelPools)
		{
			foreach (string levelString in pool.levels)
			{
				// Don't add the same level twice (duplicates cause crashes)
				if (!addedLevels.Contains(levelString))
				{
					addedLevels.Add(levelString);
					var levelBundle = new AssetBundleMainAssetResourceNode(levelString, "Levels", bundlePath + "/Levels/" + levelString + ".unity3d", 1, service.RequestPool, -1);
					levelNode.AddChild(levelBundle);
				}
			}
		}
		
		// Each entry in BasePVPInstance.levelScripts becomes another child of the same Levels
		// node.
		foreach (string scriptString in BasePVPInstance.levelScripts )
		{
			var levelBundle = new AssetBundleMainAssetResourceNode(scriptString, "Levels", bundlePath + "/Levels/" + scriptString + ".unity3d", 1, service.RequestPool, -1);
			levelNode.AddChild(levelBundle);
		}	

		// build the shaders bundle node (all other bundles will need this)
		var shaderBundle = new AssetBundleMainAssetResourceNode("shaders", "Shaders", bundlePath + "/ShadersList.unity3d", 0, service.RequestPool, -1);
		shaderBundle.allowCleanup = false;
		
		var paperDollNode = new NameMapNode("dollNode", "Paperdolls");
		rootNode.AddChild(paperDollNode);

		// clothing assets don't have a path, just a name
		ICollection<CardPrototype> cards = dataManager.GetCards().Values;
		foreach (CardPrototype card in cards)
		{
			if (!String.IsNullOrEmpty(card.paperDollModel))
			{
				// Several cards can share one paper doll model, so only the first card that uses a
				// model adds its node.
				if (!paperDollNode.HasChildNamed(card.paperDollModel))
				{
					var cardBundle = new AssetBundleMainAssetResourceNode(
						card.paperDollModel, "Paperdolls", bundlePath + "/Dolls/" + card.paperDollModel + ".unity3d", 
						0, service.RequestPool, -1
					);
					cardBundle.SetDependency(shaderBundle);
					paperDollNode.AddChild(cardBundle);
				}
			}
		}

		var furnitureNode = new NameMapNode("furnitureNode", "Furniture");
		// Furniture files carry a "_furni" suffix that the asset id lacks, so id "sofa" loads
		// ".../Furniture/sofa_furni.unity3d".
		furnitureNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			var furnitureBundle = new AssetBundleMainAssetResourceNode(
				id.assetId, "Furniture", bundlePath + "/Furniture/" + id.assetId + "_furni.unity3d", 
				0, service.RequestPool, -1
			);
			furnitureBundle.SetDependency(shaderBundle);
			furnitureNode.AddChild(furnitureBundle);
		});
		rootNode.AddChild(furnitureNode);
		
		var blueprintNode = new SwitchNode<AssetBundleResourceNode>("blueprintNode", "Blueprints");
		rootNode.AddChild(blueprintNode);
		// blueprints are a little different in that we don't know what the asset names are so we read in a manifest from the build that lists all the blueprint file names.
		var blueManifest = new  AssetBundleMainAssetResourceNode(null, null, bundlePath + "/Blueprints/manifest.unity3d", 1, null, -1);
		ICoroutineService coroutineService = ServiceLocator.GetService<ICoroutineService>();
		// The manifest is loaded asynchronously, so blueprint nodes appear only after this work
		// completes; until then blueprintNode has no children.
		coroutineService.ProcessWork(
			blueManifest.GetResource<TextAsset>(
				new ResourceId("manifest", null), 
				delegate(ResourceId aid, TextAsset rsrc) {
					try
					{
						// Splitting on both '\n' and '\r' with RemoveEmptyEntries handles either
						// line ending; for example "a\r\nb\n" gives exactly "a" and "b".
						string[] names = rsrc.text.Split(new char[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
						foreach (string name in names)
						{
							var blueNode = new AssetBundleResourceNode(
								name, "Blueprints", bundlePath + "/Blueprints/" + name + ".unity3d", 
								1, delegate(string rName) { return "Assets/ExternalResources/LevelParts/" + rName; }, 
								service.RequestPool, 10000
							);
							blueNode.SetDependency(shaderBundle);
							blueprintNode.AddChild(blueNode);
						}
					}
					finally
					{
						// Runs in finally so the manifest bundle is released even if building a
						// blueprint node throws.
						blueManifest.Cleanup(true, true);
					}
				},
				delegate(ResourceId aid, string errorMSG, bool timedOut, Exception ex) {
					// Only the message is logged; on failure no blueprint nodes are added.
					GameLog.LogError(errorMSG);
				}
			)
		);		

		var missionImgNode = new NameMapNode("missionImgNode", "MissionImages");
		// Each image category shares AddMissingImgNode and differs only in folder name.
		missionImgNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			AddMissingImgNode(id, missionImgNode, bundlePath, "/MissionImages", service);
		});
		rootNode.AddChild(missionImgNode);

		var portraitImgNode = new NameMapNode("portraitImgNode", "Portraits");
		portraitImgNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			AddMissingImgNode(id, portraitImgNode, bundlePath, "/Portraits", service);
		});
		rootNode.AddChild(portraitImgNode);

		var partsImgNode = new NameMapNode("partsImgNode", "Parts");
		partsImgNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			AddMissingImgNode(id, partsImgNode, bundlePath, "/Parts", service);
		});
		rootNode.AddChild(partsImgNode);

		var leaguesImgNode = new NameMapNode("leaguesImgNode", "LeagueImages");
		leaguesImgNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			AddMissingImgNode(id, leaguesImgNode, bundlePath, "/LeagueImages", service);
		});
		rootNode.AddChild(leaguesImgNode);
		
		var locNode = new NameMapNode("locNode", "Localization");
		locNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			var imgTexture = new AssetBundleMainAssetResourceNode(
				id.assetId, "Localization", bundlePath + "/Localization/" + id.assetId + ".unity3d",
				1, service.RequestPool, -1
			);
			locNode.AddChild(imgTexture);
		});
		rootNode.AddChild(locNode);

		// Powers and power icons are single bundles attached straight to the root, and they are
		// kept loaded because allowCleanup is false.
		var powerBundle = new AssetBundleResourceNode("powers", "Powers", bundlePath + "/Powers.unity3d", 1, null, service.RequestPool, 10000);
		powerBundle.allowCleanup = false;
		rootNode.AddChild(powerBundle);
		
		var powerIconBundle = new AssetBundleResourceNode("powerIcons", "PowerIcons", bundlePath + "/PowerIcons.unity3d", 0, null, service.RequestPool, 10000);		
		powerIconBundle.allowCleanup = false;
		rootNode.AddChild(powerIconBundle);

		var eventReactionNode = new NameMapNode("eventReactionNode", "EventReactions");
		eventReactionNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			var eventReactionBundle = new AssetBundleMainAssetResourceNode(
				id.assetId, "EventReactions", bundlePath + "/EventReactions/" + id.assetId + ".unity3d",
				0, service.RequestPool, -1
			);
			eventReactionBundle.SetDependency(shaderBundle);
			eventReactionNode.AddChild(eventReactionBundle);
		});
		rootNode.AddChild(eventReactionNode);
		
		var fontsNode = new NameMapNode("fontsNode", "Fonts");
		fontsNode.SetMissingCallback(delegate(ResourceId id, ResourceError callback) {
			var fontBundle = new AssetBundleMainAssetResourceNode(
				id.assetId, "Fonts", bundlePath + "/Fonts/" + id.assetId + ".unity3d",
				1, service.RequestPool, -1
			);
			fontBundle.allowCleanup = false;
			fontsNode.AddChild(fontBundle);
		});
		rootNode.AddChild(fontsNode);

		return rootNode;
	}

	/// <summary>
	/// Creates a TextureResourceSizeNode with a Small and a Normal child for one image id. Each
	/// size lives in its own subfolder and has its own file suffix; for dirName "/Portraits" and id
	/// "hero", the files are ".../Portraits/small/hero,small.unity3d" and
	/// ".../Portraits/normal/hero,normal.unity3d".
	/// </summary>
	private static void AddMissingImgNode(ResourceId id, NameMapNode parentNode, string bundlePath, string dirName, IResourceService service)
	{
		var imgSizeNode = new TextureResourceSizeNode(id.assetId, id.category);

		var smallImg = new AssetBundleMainAssetResourceNode(
			id.assetId, id.category, bundlePath + dirName + "/small/" + id.assetId + ",small.unity3d", 
			0, service.RequestPool, -1
		);
		imgSizeNode.AddChild(smallImg, TextureResourceId.Size.Small);

		var normalImg = new AssetBundleMainAssetResourceNode(
			id.assetId, id.category, bundlePath + dirName + "/normal/" + id.assetId + ",normal.unity3d", 
			1, service.RequestPool, -1
		);
		imgSizeNode.AddChild(normalImg, TextureResourceId.Size.Normal);

		parentNode.AddChild(imgSizeNode);
	}

	#region CDN
	private static void InitCDNResourceTree()
	{
		// This is going to get the resource url asynchronously
		// when the operation completes OnSuccess will pass the http response to be parsed.
		var cmd = new CommandGetResourceBundles();
		// Only success is wired up here, so OnComplete is called only if the command succeeds.
		cmd.OnSuccess = delegate() { OnComplete(); };
		cmd.Execute();
	}

	// expects an array of associative arrays where each key is the asset name and the value is
	// the url to download a bundle of the same asset
	private static void ConsumeResourceList(List<object> list)
	{
		// Both maps are cleared first so a repeated CDN fetch replaces the earlier list instead of
		// merging with it.
		resourceUrls.Clear();
		resourceCrcs.Clear();
		foreach (object val in list)
		{
			// Entries that are not JSON objects are skipped.
			var hash = val as Dictionary<string, object>;
			if (hash == null)
			{
				continue;
			}
			// Each object needs "name", "url" and "crc" keys, or the indexer throws. A repeated
			// name makes Dictionary.Add throw, so names must be unique.
			string name = Utils.MiniJSONUtils.GetStringVal(hash["name"]);
			resourceUrls.Add(name, Utils.MiniJSONUtils.GetStringVal(hash["url"]));
			resourceCrcs.Add(name, Utils.MiniJSONUtils.GetIntVal(hash["crc"]));
		}
	}

	/// <summary>
	/// Entry point for the CDN resource list. It stores the list in resourceUrls and resourceCrcs,
	/// then replaces the service's root with a new tree. Each URL is routed into a category by its
	/// path prefix under the platform folder. Paper dolls are added last, from card data, but only
	/// for models that appear in the list. A null list or a missing shaders entry queues an
	/// UnrecoverableErrorEvent and leaves no tree in place beyond the empty root.
	/// </summary>
	public static void SetCDNData(List<object> list)
	{
		if (list == null)
		{
			GameLog.LogError("Unable to load resource bundle information - list was null.");
			GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("Unable to get resource list from CDN.", "Unable to get resource list from CDN. list was null"));
			return;
		}

		ConsumeResourceList(list);

		var rootNode = new CategoryMapNode("root");
		var service = (ASyncResourceService)(ServiceLocator.GetService<IResourceService>());
		// The new root is installed before any validation, so a failed check below leaves an empty
		// root on the service.
		service.SetResourceRoot(rootNode);
		
		// we need the dependency owner so we can build out the asset dependency tree
		string platformFolder = "platform_android";
		string shaderPath = platformFolder + "/" + "ShadersList.unity3d";
		
		// Every dependent bundle needs the shader bundle, so a list without
		// "platform_android/ShadersList.unity3d" is treated as unusable.
		if (resourceUrls.Count == 0 || !resourceUrls.ContainsKey(shaderPath))
		{
			GameLog.LogError("Unable to load resource bundle information!");
			GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("Unable to get resource list from CDN.", "Unable to get resource list from CDN. resourceURLs.Count was: " + resourceUrls.Count));
			return;
		}

		var shaderBundle = new AssetBundleMainAssetResourceNode("shaders","Shaders", resourceUrls[shaderPath], resourceCrcs[shaderPath], service.RequestPool);
		shaderBundle.allowCleanup = false;

		var levelNode = new NameMapNode("levelNode", "Levels");
		rootNode.AddChild(levelNode);
		var furnitureNode = new NameMapNode("furnitureNode", "Furniture");
		rootNode.AddChild(furnitureNode);
		var blueprintNode = new SwitchNode<AssetBundleResourceNode>("blueprintNode", "Blueprints");
		rootNode.AddChild(blueprintNode);
		var missionImagesNode = new NameMapNode("missionImagesNode", "MissionImages");
		rootNode.AddChild(missionImagesNode);
		var partsNode = new NameMapNode("partsNode", "Parts");
		rootNode.AddChild(partsNode);
		var portraitsNode = new NameMapNode("portraitsNode", "Portraits");
		rootNode.AddChild(portraitsNode);
		var leaguesImgNode = new NameMapNode("leagueImagesNode", "LeagueImages");
		rootNode.AddChild(leaguesImgNode);
		var localizationNode = new NameMapNode("locNode", "Localization");
		rootNode.AddChild(localizationNode);
		var eventReactionsNode = new NameMapNode("eventReactionsNode", "EventReactions");
		rootNode.AddChild(eventReactionsNode);		
		var fontsNode = new NameMapNode("fontsNode", "Fonts");
		rootNode.AddChild(fontsNode);

		string furnitureBundleRoot = platformFolder + "/Furniture/";
		string blueprintBundleRoot = platformFolder + "/Blueprints/";
		string level_root    		= platformFolder + "/Levels/";
		string mission_img_path 	= platformFolder + "/MissionImages/";
		string parts_path       	= platformFolder + "/Parts/";
		string portrait_path    	= platformFolder + "/Portraits/";
		string league_path      	= platformFolder + "/LeagueImages/";
		string locPath			    = platformFolder + "/Localization/";
		string powerBundleRoot		= platformFolder + "/Powers.unity3d";
		string powerIconBundleRoot	= platformFolder + "/PowerIcons.unity3d";
		string fontsBundleRoot		= platformFolder + "/Fonts/";
		string eventReactionRoot    = platformFolder + "/EventReactions/";

		var partsData 		= new Dictionary<string, TextureResourceSizeNode>();
		var portraitData 	= new Dictionary<string, TextureResourceSizeNode>();
		var leagueData 		= new Dictionary<string, TextureResourceSizeNode>();
		var imgData 		= new Dictionary<string, TextureResourceSizeNode>();

		// The branches are tried in order and the first matching prefix wins; names that match no
		// prefix, such as the shaders entry, are ignored here.
		foreach (KeyValuePair<string, string> r in resourceUrls)
		{
			string name = r.Key;
			if (name.StartsWith(parts_path, StringComparison.CurrentCultureIgnoreCase))
			{
				SetupTextureBundle(name, "Parts", partsData, partsNode, service);
			}
			else if (name.StartsWith(portrait_path, StringComparison.CurrentCultureIgnoreCase))
			{	
				SetupTextureBundle(name, "Portraits", portraitData, portraitsNode, service);
			}
			else if (name.StartsWith(league_path, StringComparison.CurrentCultureIgnoreCase))
			{	
				SetupTextureBundle(name, "LeagueImages", leagueData, leaguesImgNode, service);
			}
			else if (name.StartsWith(furnitureBundleRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				int extIndex = name.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase);
				// Strips the folder prefix, the extension and the "_furni" suffix; for example,
				// "platform_android/Furniture/sofa_furni.unity3d" becomes "sofa". A name with no
				// '.' makes LastIndexOf return -1 and Substring throw.
				string furnitureName = name.Substring(furnitureBundleRoot.Length, extIndex - furnitureBundleRoot.Length - "_furni".Length);

				var furnitureBundle = new AssetBundleMainAssetResourceNode(furnitureName, "Furniture", r.Value, resourceCrcs[name], service.RequestPool);
				furnitureBundle.SetDependency(shaderBundle);
				furnitureNode.AddChild(furnitureBundle);
			}
			else if (name.StartsWith(level_root, StringComparison.CurrentCultureIgnoreCase))
			{
				int length = name.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase);
				// For example, "platform_android/Levels/arena1.unity3d" becomes "arena1".
				string levelName = name.Substring(level_root.Length, length - level_root.Length);
				
				var levelRsrcNode = new AssetBundleMainAssetResourceNode(levelName, "Levels", resourceUrls[name], resourceCrcs[name], service.RequestPool);
				levelNode.AddChild(levelRsrcNode);
			}
			else if (name.StartsWith(powerBundleRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				var bundleNode = new AssetBundleResourceNode("Powers", "Powers", resourceUrls[name], resourceCrcs[name], null, service.RequestPool);
				bundleNode.allowCleanup = false;
				rootNode.AddChild(bundleNode);
			}
			else if (name.StartsWith(powerIconBundleRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				var bundleNode = new AssetBundleResourceNode("PowerIcons", "PowerIcons", resourceUrls[name], resourceCrcs[name], null, service.RequestPool);
				bundleNode.allowCleanup = false;
				rootNode.AddChild(bundleNode);
			}
			else if (name.StartsWith(blueprintBundleRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				string blueName = AssetUtils.ResourceName(name);
				var blueprintRsrcNode = new AssetBundleResourceNode(blueName, "Blueprints", resourceUrls[name], resourceCrcs[name], 
					delegate(string rName) {
						return "Assets/ExternalResources/LevelParts/" + rName;
					}, service.RequestPool, 10000);
				blueprintRsrcNode.SetDependency(shaderBundle);
				blueprintNode.AddChild(blueprintRsrcNode);
			}
			else if (name.StartsWith(mission_img_path, StringComparison.CurrentCultureIgnoreCase))
			{	
				// Mission images pass priority 0; the other texture categories use the default of
				// 10.
				SetupTextureBundle(name, "MissionImages", imgData, missionImagesNode, service, 0);
			}
			else if (name.StartsWith(eventReactionRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				string eventReactionName = AssetUtils.ResourceName(name);
				var eventReactionBundle = new AssetBundleMainAssetResourceNode(eventReactionName, "EventReactions", resourceUrls[name], resourceCrcs[name], service.RequestPool);
				eventReactionBundle.SetDependency(shaderBundle);
				eventReactionsNode.AddChild(eventReactionBundle);
			}
			else if (name.StartsWith(locPath, StringComparison.CurrentCultureIgnoreCase))
			{
				int locStart = locPath.Length;
				int extIndex = name.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase);
				// Unlike the level and furniture branches, this one also handles a name with no
				// extension by taking everything after the folder.
				var localizationName = extIndex > -1 ? name.Substring(locStart, extIndex - locStart) : name.Substring(locPath.Length);

				var localizationRsrcNode = new AssetBundleMainAssetResourceNode(localizationName, "Localization", resourceUrls[name], resourceCrcs[name], service.RequestPool);
				localizationNode.AddChild(localizationRsrcNode);
			}
			else if (name.StartsWith(fontsBundleRoot, StringComparison.CurrentCultureIgnoreCase))
			{
				string fontName = AssetUtils.ResourceName(name);
				var fontBundleRsrcNode = new AssetBundleMainAssetResourceNode(fontName, "Fonts", resourceUrls[name], resourceCrcs[name], service.RequestPool, 10);
				fontBundleRsrcNode.allowCleanup = false;
				fontsNode.AddChild(fontBundleRsrcNode);				
			}
		}

		var paperDollNode = new NameMapNode("dollNode", "Paperdolls");
		rootNode.AddChild(paperDollNode);
		DataManager dataManager = GameManager.DataManager;
		ICollection<CardPrototype> cards = dataManager.GetCards().Values;
		foreach (CardPrototype card in cards)
		{
			string paperDollModel = card.paperDollModel;
			// The HasChildNamed check keeps one node per model when several cards share it.
			if (!String.IsNullOrEmpty(paperDollModel) && !paperDollNode.HasChildNamed(paperDollModel))
			{
				var path = platformFolder + "/Dolls/" + paperDollModel + ".unity3d";
				// Models missing from the CDN list are skipped without logging.
				if (!resourceUrls.ContainsKey(path))
				{
					continue;
				}
				var clothingRsrcNode = new AssetBundleMainAssetResourceNode(paperDollModel, "Paperdolls", resourceUrls[path], resourceCrcs[path], service.RequestPool);
				clothingRsrcNode.SetDependency(shaderBundle);
				paperDollNode.AddChild(clothingRsrcNode);
			}
		}
	}
	
	/// <summary>
	/// Groups the small and normal variants of one image under a single TextureResourceSizeNode.
	/// The hash argument keeps track of the size nodes that already exist in this category. For
	/// example, a resource name "gear,small" gives size Small and base name "gear"; a later
	/// "gear,normal" adds the Normal child to the same node.
	/// </summary>
	private static void SetupTextureBundle(string key, string category, IDictionary<string, TextureResourceSizeNode> hash, NameMapNode node, IResourceService service, int priority = 10)
	{
		string name = AssetUtils.ResourceName(key);

		// hard coding this might be a problem
		var size = name.EndsWith(",small",StringComparison.CurrentCultureIgnoreCase) ? TextureResourceId.Size.Small : TextureResourceId.Size.Normal;
		int idx = name.IndexOf(',');
		// idx > 0 means a name that starts with a comma is kept whole.
		if (idx > 0)
		{
			name = name.Substring(0, idx);
		}
		if (!hash.ContainsKey(name))
		{
			var imgSizeNode = new TextureResourceSizeNode(name, category);
			hash.Add(name, imgSizeNode);
			node.AddChild(imgSizeNode);
		}
		var imgNode = new AssetBundleMainAssetResourceNode(name, category, resourceUrls[key], resourceCrcs[key], service.RequestPool, priority);
		hash[name].AddChild(imgNode, size);
	}
	#endregion // CDN
	
	/// <summary>
	/// Decides whether a web failure is worth retrying. Only an HTTP protocol error with status 404
	/// counts as not recoverable; every other status and every non-protocol failure, such as a
	/// timeout, returns true.
	/// </summary>
	public static bool IsRecoverable(WebException e)
	{
		if (e.Status == WebExceptionStatus.ProtocolError)
		{
			// Assumes that a ProtocolError always carries an HttpWebResponse.
			var statusCode = ((HttpWebResponse)e.Response).StatusCode;
			switch (statusCode)
			{
			case HttpStatusCode.NotFound:
				return false;
			}
		}
		return true;
	}
}
