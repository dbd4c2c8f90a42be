/*
 * Builds the battle's enemy paper dolls. Precache first gathers Mecanim event data from furniture
 * animation instructions. It then starts PrecacheCurrentMobs as a coroutine, which loads each
 * distinct paper doll model of the level's unique cards through the resource service and reports
 * progress until a shared latch finishes, times out or is cancelled. Loaded DollParams go into
 * modelParamsCache and their event data into mecData, which is handed to MecanimEventManager once
 * caching completes. SetSpawnArea must run before NPC cards are activated, because AddCard reads
 * the spawn area's size and parents each doll under the node SetSpawnArea creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using System;

public class PaperDollManager : MonoBehaviour
{
	/// <summary>
	/// Instances are named with these prefixes followed by the slot number, e.g. slot 3 gives
	/// "Viz_NPC_Card3".
	/// </summary>
	public const string PAPERDOLL_PREFIX 		= "Viz_NPC_Card";
	public const string PAPERDOLLUI_PREFIX 		= "Viz_NPC_CardUI";

	public Transform uiPrefab;
	public Transform dollPrefab;

	public Transform uiNode; // world UI root
	public Transform characterSelectedPrefab; // character selected

	/// <summary>
	/// Keys are the model asset id for loaded dolls, the event data's own name for the placeholder,
	/// and that name plus "_furni" for furniture; SetupMecanimEvents passes every value to
	/// MecanimEventManager.
	/// </summary>
	private Dictionary<string, MecanimEventData> mecData = new Dictionary<string, MecanimEventData>();
	/// <summary>
	/// Filled by LoadDoll callbacks per paperDollModel id; AddCard uses the placeholder doll for
	/// any model not found here.
	/// </summary>
	private Dictionary<string, DollParams> modelParamsCache = new Dictionary<string, DollParams>();

	/// <summary>
	/// Animator speeds are spread within plus or minus this amount around 1.
	/// </summary>
	public float animationSpeedDelta = 0.025f;
	private EnemySpawn spawnArea;
	/// <summary>
	/// Null until SetSpawnArea creates it; every doll is parented under it.
	/// </summary>
	private Transform dollNode;

	// a prefab to indicate which paper doll was tapped while sitting in a table
	public GameObject paperdollFlyingText;

	/// <summary>
	/// Maps card-name substrings to a local y position for the UI selection container; AddCard
	/// applies only the first key contained in the card's name.
	/// </summary>
	private Dictionary<string, float> targetingCircleExceptions = new Dictionary<string, float>();

	/// <summary>
	/// Set true only after every doll load and the power reaction caching in PrecacheCurrentMobs
	/// have finished.
	/// </summary>
	public bool CacheComplete
	{
		get;
		set;
	}

	private void Start()
	{
		BattleHelper.BattleEventManager.AddListener<ActivateCardEvent>(HandleActivateCard);
		// Dictionary.Add throws on a duplicate key, so these entries can only be added once per
		// instance.
		targetingCircleExceptions.Add("spider01", -200);
		targetingCircleExceptions.Add("spider02", -200);
		targetingCircleExceptions.Add("spider03", -200);
		targetingCircleExceptions.Add("spider04", -200);
		targetingCircleExceptions.Add("katarn01", -200);
		targetingCircleExceptions.Add("katarn02", -200);
		targetingCircleExceptions.Add("katarn03", -200);
		targetingCircleExceptions.Add("katarn04", -200);
	}

	public bool HandleActivateCard(ActivateCardEvent evt)
	{
		GameObject card = evt.Card();
		if(CardUtils.GetArmyType(card) == ArmyType.NPC)
		{
			AddCard(card, evt.Slot());
		}

		return false;
	}

	public IEnumerator PrecacheCurrentMobs()
	{
		if (BattleManager.Instance == null) yield break;

		List<CardPrototype> possibleEnemies = BattleManager.Instance.ActivityScript().LevelDataContainer.GetUniqueCards();
		IResourceService service = ServiceLocator.GetService<IResourceService>();
		// Model ids already requested in this pass, so each distinct model loads once while every
		// card still counts the latch down exactly once.
		HashSet<string> requestedDollParams = new HashSet<string>();
		// One count per card: cards with no model or a repeated model count down at once, the rest
		// when their load succeeds. E.g. models A, A and empty: the second A and the empty one
		// count down immediately, the first A on load.
		CountDownLatch loadLatch = new CountDownLatch(possibleEnemies.Count);
		foreach(CardPrototype proto in possibleEnemies)
		{
			if(string.IsNullOrEmpty(proto.paperDollModel))
			{
				if(!requestedDollParams.Contains("PlaceholderEnemyHuman"))
				{
					requestedDollParams.Add("PlaceholderEnemyHuman");
					// Loaded synchronously, and its event data is keyed by its own name rather
					// than by a model id.
					DollParams debugParams = ((GameObject)Resources.Load("DebugDoll/PlaceholderEnemyHuman")).GetComponent<DollParams>();
					if(!mecData.ContainsKey(debugParams.eventData.name))
					{
						mecData.Add(debugParams.eventData.name, debugParams.eventData);
					}
				}
				loadLatch.CountDown();
			}
			else if(requestedDollParams.Contains(proto.paperDollModel))
			{
				loadLatch.CountDown();
			}
			else
			{
				requestedDollParams.Add(proto.paperDollModel);
				ResourceId id = new ResourceId(proto.paperDollModel, "Paperdolls");
				LoadDoll(id, service, loadLatch);
			}
		}
		// Await is stepped by hand so progress can be queued every frame; the loop stops as soon
		// as LoadDoll's error callback cancels the latch.
		IEnumerator ie = loadLatch.Await(GameConstants.RESOURCE_LATCH_TIMEOUT);
		int total = possibleEnemies.Count;
		int remaining = total;
		while(ie.MoveNext() && !loadLatch.Cancelled)
		{
			remaining = loadLatch.Count;
			// Progress is cards done over total, e.g. 10 cards with 4 pending report 6 of 10.
			BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_ENEMIES", total - remaining, total));
			yield return null;
		}
		// Cancellation comes from LoadDoll's error callback, which has already queued its own
		// reset event.
		if(loadLatch.Cancelled)
		{
			GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent(GameManager.TextManager.GetText("RESOURCE_LOAD_TIMEOUT", true),
				"Failed to load paperdoll resources."));
			yield break;
		}
		if(loadLatch.TimedOut)
		{
			GameLog.LogError("Timed out loading paperdoll resources.");
			GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent(GameManager.TextManager.GetText("RESOURCE_LOAD_TIMEOUT", true),
				"Timed out loading paperdoll resources."));
			yield break;
		}
		// Sent explicitly because the loop can end without reporting the final count.
		BattleHelper.BattleEventManager.QueueEvent(new BattleLoadProgressEvent("BATTLE_LOADING_ENEMIES", total, total));
		ie = BattleManager.Instance.BattleReactionCache.AddPowersToCache(possibleEnemies);
		while(ie.MoveNext())
		{
			yield return ie.Current;
		}
		CacheComplete = true;
		// Runs last so the event source holds both the furniture data from Precache and the data
		// from every doll loaded above.
		SetupMecanimEvents();
	}

	private void LoadDoll(ResourceId id, IResourceService resourceService, CountDownLatch loadLatch)
	{
		// Both callbacks share the latch: success counts it down, failure cancels it and so ends
		// the wait loop in PrecacheCurrentMobs.
		resourceService.LoadResource<GameObject>(id,
		(ResourceId aid, GameObject resource) => {
			DollParams dollParams = resource.GetComponent<DollParams>();
			modelParamsCache[aid.assetId] = dollParams;
			string mecKey = aid.assetId;
			
			// A model id already present keeps its first event data.
			if(dollParams != null && dollParams.eventData != null && !mecData.ContainsKey(mecKey))
			{
				mecData.Add(mecKey, dollParams.eventData);
			}
			
			loadLatch.CountDown();
		},
		(ResourceId aid, string errorMSG, bool timedOut, System.Exception ex) => {
			loadLatch.Cancel();
			GameLog.LogError("Too many retries loading paperdoll resource: " + id.assetId);
			GameManager.EventManager.QueueEvent(new ResetToMainErrorEvent(GameManager.TextManager.GetText("RESOURCE_LOAD_TIMEOUT", true),
				"Unable to load paperdoll resource: " + id.assetId));
		});
	}

	public void Precache()
	{
		// Clearing here is safe only because PrecacheCurrentMobs, which adds doll entries, is
		// started after this loop.
		mecData.Clear();
		List<AbstractInstruction> animateInstructions = BattleManager.Instance.ActivityScript().activityEvents.FindAll(item => item is AnimatePaperdoll);
		foreach(AbstractInstruction inst in animateInstructions)
		{
			GameObject furniture = ((AnimatePaperdoll)inst).Anim.gameObject;
			FurnitureDollParamsLink link = furniture.GetComponent<FurnitureDollParamsLink>();
			// Furniture without a complete link loses its MecanimEventEmitter instead of
			// registering event data.
			if(link == null || link.targetParams == null || link.targetParams.eventData == null)
			{
				// something's wrong. delete it.
				MecanimEventEmitter emitter = furniture.GetComponent<MecanimEventEmitter>();
				if(emitter)
				{
					GameObject.DestroyImmediate(emitter);
					GameLog.LogError("Found a bad link in furniture named " + furniture.name);
				}
				continue;
			}
			MecanimEventData eventData = link.targetParams.eventData;
			// The suffix keeps furniture entries apart from doll entries whose event data has the
			// same name.
			string key = eventData.name + "_furni";
			if(!mecData.ContainsKey(key))
			{
				mecData.Add(key, eventData);
			}
		}

		// Start loading all models that may possibly spawn during this match.
		// Don't wait, then instantiate missing models later.
		ICoroutineService coroutineHandler = ServiceLocator.GetService<ICoroutineService>();
		// Not awaited; CacheComplete turns true when the coroutine finishes.
		coroutineHandler.ProcessWork(PrecacheCurrentMobs());
	}

	private void SetupMecanimEvents()
	{
		// The array holds every mecData value in the dictionary's enumeration order.
		MecanimEventData[] sourceArray = new MecanimEventData[mecData.Count];
		int index = 0;
		foreach(KeyValuePair<string, MecanimEventData> kvp in mecData)
		{
			sourceArray[index++] = kvp.Value;
		}
		MecanimEventManager.SetEventDataSource(sourceArray);
	}

	private void AddCard(GameObject card, int slot)
	{
		// Determine the position of the paper doll
		// spawnArea is like a mat we assign cards to

		// just grab the size of the TableObject
		float width = spawnArea.GetWidth();
		float depth = spawnArea.GetDepth();

		List<GameObject> members = SquadUtils.GetLivingMembers(card.GetComponent<SquadMember>().squad);
		// Each living squad member gets an equal cell. E.g. width 10 with 4 members gives 2.5;
		// slot 1 is at 1*2.5 + 1.25 - 5 = -1.25 before X is negated.
		float cellwidth = width / members.Count;
		float currentX = (slot * cellwidth) + (cellwidth / 2) - (width / 2);	// the left edge of the structure, + a half cell width to the center + left shift to origin (clipping happens further right, so offset it)
		// Random.value lies in 0 to 1, so the offset lies between -depth/2 and depth/2.
		float currentY = (UnityEngine.Random.value * depth) - (depth / 2);		// z position is random for table action
		Vector3 position = new Vector3(-currentX, 0, -currentY);

		// the paperdoll model parameters asset is a property of the prototype
		CardPrototype cardProto = CardUtils.GetPrototype(card);
		string paperDollModel = cardProto.paperDollModel;
		DollParams modelParams;

		// Cards with no model, or whose model is not yet cached, get the placeholder doll.
		if(!string.IsNullOrEmpty(paperDollModel) && modelParamsCache.ContainsKey(paperDollModel))
		{
			modelParams = modelParamsCache[paperDollModel];
		}
		else
		{
			GameObject source = (GameObject)Resources.Load("DebugDoll/PlaceholderEnemyHuman");
			modelParams = source.GetComponent<DollParams>();
		}

		// create the doll for the game world
		// + tag the object for identification
		// + the position is axis-aligned with the table
		//		The TableUnitPlacement also does this.
		GameObject instance = ((Transform)Instantiate(dollPrefab)).gameObject;

		if(BattleManager.Instance.questFlag != null)
			instance.AddComponent<AvailableForQuests>().uniqueId = "__paperDoll"+slot;
		ApplyModelParams(instance, modelParams);
		instance.name = PAPERDOLL_PREFIX + slot;
		instance.transform.parent = dollNode;
		instance.transform.localPosition = position;
		instance.transform.localRotation = Quaternion.identity;
		// Copying the collider from the DollParams object lets tapping and GetMaxEnemyHeight
		// follow the chosen model's size.
		instance.GetComponent<BoxCollider>().size = modelParams.GetComponent<BoxCollider>().size;
		instance.GetComponent<BoxCollider>().center = modelParams.GetComponent<BoxCollider>().center;
		GameObject effectCon = new GameObject();
		effectCon.name = "EffectContainer";
		effectCon.transform.parent = instance.transform;
			// The selection highlight starts hidden and is handed to the doll's PaperDollHandler.
			GameObject characterSelected = ((Transform)Instantiate(characterSelectedPrefab)).gameObject;
			characterSelected.transform.parent = instance.transform;
			characterSelected.transform.position = instance.transform.position;
			characterSelected.transform.localScale = instance.transform.localScale;
			characterSelected.SetActive(false);
			
			PaperDollHandler doll = instance.GetComponentInChildren<PaperDollHandler>();
			doll.SetCard(card);
			doll.SetCharHighlight(characterSelected);

		// create the UI 
		// + tag the object for identification
		// + the element must be inside the UI manager's scale
		Transform ui = (Transform)Instantiate(uiPrefab, new Vector3(), Quaternion.identity);
		ui.name = PAPERDOLLUI_PREFIX + slot;
		ui.parent = uiNode;
		ui.localScale = new Vector3(1, 1, 1);

		Vector3 parentScale = uiNode.transform.localScale;
		// The doll's position is divided per axis by uiNode's scale to undo it, e.g. a y of 1.5
		// under a scale of 0.01 becomes 150 local units.
		Vector3 newUIScale = doll.CalculateUILocalPosition(1.2f);
		newUIScale.x /= parentScale.x;
		newUIScale.y /= parentScale.y;
		newUIScale.z /= parentScale.z;
		ui.localPosition = newUIScale;

		ui.localRotation = Quaternion.identity;

		doll.SetUIRoot(ui);

		// A missing container skips the name-based offset; otherwise at most one exception is
		// applied.
		Transform selectionContainer = ui.FindChild("LocalContainer/SelectionContainer");
		if (selectionContainer != null) {
			foreach (KeyValuePair<string, float> ex in targetingCircleExceptions) {
				if (card.name.Contains(ex.Key)) {
					selectionContainer.localPosition = new Vector3(0, ex.Value, 0);
					break;
				}
			}
		}
		PaperDollPowerHandler powerHandler = ui.GetComponent<PaperDollPowerHandler>();
		powerHandler.Card = card;
		OvertapHandler overtap = instance.GetComponentInChildren<OvertapHandler>();
		// The overtap handler gets the same UI container the doll's UI uses.
		overtap.UILocalContainer = ui.Find("LocalContainer");
		overtap.SetCard(card);

		// the card must have a link to the actual in-game doll
		DollLink link = card.AddComponent<DollLink>();
		link.PaperDollInstance = instance;
		link.PaperDollUIInstance = ui.gameObject;
		link.nextIndicator = ui.GetComponentInChildren<NextIndicator>();
	}

	/// <summary>
	/// Instantiates the model under the doll, puts its whole hierarchy on the PaperDoll layer and,
	/// when it has an Animator, wires the controller and a randomized speed into the doll's
	/// MecanimEventEmitter. It then tags meshes named like the body mesh as "body" and the selected
	/// weapons as weapon0 to weapon2, and hides the other listed weapons.
	/// </summary>
	private void ApplyModelParams(GameObject doll, DollParams dollParams)
	{
		Transform instModel = (Transform)Instantiate(dollParams.dollModel);
		instModel.parent = doll.transform;
		RecursivelySetLayer(instModel.gameObject, LayerMask.NameToLayer("PaperDoll"));

		Animator animator = instModel.GetComponent<Animator>();
		if(animator != null)
		{
			// animator
			animator.runtimeAnimatorController = dollParams.dollController;
			
			animator.applyRootMotion = false;

			// every animator will be 1.0 + some random value
			// it's quick and dirty proc anim for crowds
			animator.speed = 1 + (UnityEngine.Random.value * animationSpeedDelta * 2 - animationSpeedDelta);
			// The doll object must already carry a MecanimEventEmitter whenever the model has an
			// Animator.
			MecanimEventEmitter emitter = doll.GetComponent<MecanimEventEmitter>();
			emitter.animator = animator;
			
			emitter.animatorController = animator.runtimeAnimatorController;
		}

		// set head and weapons
		Mesh currentHead = dollParams.body;
		MeshFilter[] filters = instModel.GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter comp in filters)
		{
			// Body parts are matched by object name against the body mesh's name.
			if(currentHead != null && comp.name == currentHead.name)
			{
				comp.gameObject.AddComponent<NamedTarget>().targetName = "body";
				if(dollParams.replacementMainTexture != null)
				{
					comp.renderer.material.mainTexture = dollParams.replacementMainTexture;
				}
			}
			WeaponCheck(dollParams.Weapon1, comp, dollParams.weapons);
			WeaponCheck(dollParams.Weapon2, comp, dollParams.weapons, 1);
			WeaponCheck(dollParams.Weapon3, comp, dollParams.weapons, 2);
		}
		SkinnedMeshRenderer[] rends = instModel.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer comp in rends)
		{
			if(currentHead != null && comp.name == currentHead.name)
			{
				comp.gameObject.AddComponent<NamedTarget>().targetName = "body";
				if(dollParams.replacementMainTexture != null)
				{
					comp.renderer.material.mainTexture = dollParams.replacementMainTexture;
				}
			}
		}
		// Hiding runs in its own pass after all tagging is done.
		foreach(MeshFilter comp in filters)
		{
			HideWeaponIfInactive(comp, dollParams);
		}
	}

	/// <summary>
	/// Leaves any of the three selected weapons visible and deactivates any component whose name
	/// matches an entry in the weapons list.
	/// </summary>
	private static void HideWeaponIfInactive(Component component, DollParams allParams)
	{
		if((allParams.Weapon1 != null && allParams.Weapon1.name == component.name) ||
			(allParams.Weapon2 != null && allParams.Weapon2.name == component.name) ||
			(allParams.Weapon3 != null && allParams.Weapon3.name == component.name))
		{
			return;
		}
		for(int i = 0; i < allParams.weapons.Count; ++i)
		{
			if(component.name == allParams.weapons[i].name)
			{
				component.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Matches on the shared mesh's name, whereas HideWeaponIfInactive compares object names.
	/// </summary>
	private static void WeaponCheck(UnityEngine.Object targetWeapon, MeshFilter sourceCheck, List<Mesh> allWeapons, int index = 0)
	{
		if(targetWeapon != null && sourceCheck.sharedMesh.name == targetWeapon.name)
		{
			sourceCheck.gameObject.AddComponent<NamedTarget>().targetName = "weapon" + index;
		}
	}

	/// <summary>
	/// Recursing through every child puts the whole hierarchy on the layer.
	/// </summary>
	private void RecursivelySetLayer(GameObject obj, int layer)
	{
		obj.layer = layer;

		foreach(Transform child in obj.transform)
		{
			RecursivelySetLayer(child.gameObject, layer);
		}
	}

	public EnemySpawn GetSpawnArea()
	{
		return spawnArea;
	}

	/// <summary>
	/// Returns the largest world-space half-height (extents.y) among all box colliders under
	/// dollNode, and 0.01 when there are none or all are smaller.
	/// </summary>
	public float GetMaxEnemyHeight()
	{
		float maxHeight = 0.01f;
		// grab enemy positions
		if(dollNode != null)
		{
			BoxCollider[] allDollColliders = dollNode.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider collider in allDollColliders)
			{
				float curHeight = collider.bounds.extents.y;
				if (curHeight > maxHeight)
					maxHeight = curHeight;
			}
		}

		return maxHeight;
	}

	/// <summary>
	/// Each call creates a new "__dolls_" child and repoints dollNode; nodes from earlier calls
	/// stay under this object.
	/// </summary>
	public void SetSpawnArea(EnemySpawn area)
	{
		spawnArea = area;
		GameObject dolls = new GameObject("__dolls_" + area.name);
		dolls.transform.parent = transform;
		dollNode = dolls.transform;
		
		// Okay .. the new transform follows the spawn area
		// + allow for some rotation of positioning later
		dollNode.localRotation = spawnArea.transform.rotation;
		dollNode.localPosition = spawnArea.transform.position;
		uiNode.localRotation = spawnArea.transform.rotation;
		uiNode.localPosition = spawnArea.transform.position;
	}

}
