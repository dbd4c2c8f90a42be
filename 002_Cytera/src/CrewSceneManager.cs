/*
 * This scene-wide owner of the crew screens creates each frame lazily from its prefab as a child
 * of this object on first access, then caches it. The static Instance, set in DoAwake, lets frames
 * reach one another. It also holds the current crew sort, cycles it and builds string keys whose
 * plain string order ranks cards by the chosen stat. WarnIfDupeCards shows a bubble when a unique
 * card would duplicate one already in the main squad.
 */
using UnityEngine;
using Cytera.MobileNetwork;

public class CrewSceneManager : ISceneManager
{
	// Scene prefabs
	public CrewFrame crewFramePrefab;
	public PartsFrame partsFramePrefab;
	public PartDetailFrame partDetailFramePrefab;
	public CardDetailFrame detailFramePrefab;
	public TrainingFrame trainingFramePrefab;
	public SellItemFrame sellItemFramePrefab;
	public CardEvolvePerformFrame evolveFramePrefab;
	public CrewEvolveConfirmFrame evolveConfirmFramePrefab;
	public CrewEvolveInterstitialFrame evolveInterstitialFramePrefab;
	public MissionLaunchTeamFrame launchTeamPrefab;
	public HelperChooserFrame helperChoosePrefab;
	public Camera mainUICamera;

	/// <summary>
	/// This is set in DoAwake and stays null until then. If more than one instance awakes, the last
	/// one wins.
	/// </summary>
	private static CrewSceneManager _instance;
	
	public static CrewSceneManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public CrewSortType currentSort;
	
	private CrewFrame _crewFrame;
	private PartsFrame _partsFrame;
	private PartDetailFrame _partDetailFrame;
	private CardDetailFrame _detailFrame;
	private TrainingFrame _trainingFrame;
	private SellItemFrame _sellItemFrame;
	private CardEvolvePerformFrame _evolveFrame;
	private CrewEvolveConfirmFrame _evolveConfirmFrame;
	private CrewEvolveInterstitialFrame _evolveInterstitialFrame;
	private MissionLaunchTeamFrame _launchTeamFrame;
	private HelperChooserFrame _helpChooseFrame;

	/// <summary>
	/// Card stats are subtracted from this value, so larger stats give smaller keys and an
	/// ascending string sort lists them first. For example, HP 250 becomes 99999749.
	/// </summary>
	public int MAX_SORT_VALUE = 99999999;

	/// <summary>
	/// Both checks report whether the frame has been created and still exists, not whether it is
	/// enabled.
	/// </summary>
	public bool IsCrewFrameActive()
	{
		return _crewFrame != null;
	}

	public bool IsPartFrameActive()
	{
		return _partsFrame != null;
	}

	public CrewFrame CrewFrame
	{
		get
		{
			// Unity's null check is also true for a destroyed object, so a frame destroyed
			// elsewhere is recreated on the next access. The other frame getters below follow the
			// same pattern.
			if (_crewFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, crewFramePrefab.gameObject);
				_crewFrame = frameObj.GetComponent<CrewFrame>();
			}

			return _crewFrame;
		}
	}

	public PartsFrame PartsFrame
	{
		get
		{
			if (_partsFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, partsFramePrefab.gameObject);
				_partsFrame = frameObj.GetComponent<PartsFrame>();
			}
			return _partsFrame;
		}
	}

	public PartDetailFrame PartDetailFrame
	{
		get
		{
			if (_partDetailFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, partDetailFramePrefab.gameObject);
				_partDetailFrame = frameObj.GetComponent<PartDetailFrame>();
			}
			return _partDetailFrame;
		}
	}

	public CardDetailFrame DetailFrame
	{
		get
		{
			if (_detailFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, detailFramePrefab.gameObject);
				_detailFrame = frameObj.GetComponent<CardDetailFrame>();
			}

			return _detailFrame;
		}
	}
	
	public TrainingFrame TrainingFrame
	{
		get
		{
			if (_trainingFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, trainingFramePrefab.gameObject);
				_trainingFrame = frameObj.GetComponent<TrainingFrame>();
			}

			return _trainingFrame;
		}
	}

	public MissionLaunchTeamFrame MissionLaunchTeamFrame
	{
		get
		{
			if(_launchTeamFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, launchTeamPrefab.gameObject);
				_launchTeamFrame = frameObj.GetComponent<MissionLaunchTeamFrame>();
			}

			return _launchTeamFrame;
		}
	}

	/// <summary>
	/// With create set to false, this returns the cached frame or null without instantiating
	/// anything.
	/// </summary>
	public HelperChooserFrame HelperChooserFrame(bool create = true)
	{
		if(create && _helpChooseFrame == null)
		{
			GameObject frameObj = NGUITools.AddChild(gameObject, helperChoosePrefab.gameObject);
			_helpChooseFrame = frameObj.GetComponent<HelperChooserFrame>();
		}

		return _helpChooseFrame;
	}
	
	public SellItemFrame SellItemFrame
	{
		get
		{
			if (_sellItemFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, sellItemFramePrefab.gameObject);
				_sellItemFrame = frameObj.GetComponent<SellItemFrame>();
			}

			return _sellItemFrame;
		}
	}
	
	public CardEvolvePerformFrame EvolveFrame
	{
		get
		{
			if (_evolveFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, evolveFramePrefab.gameObject);
				_evolveFrame = frameObj.GetComponent<CardEvolvePerformFrame>();
			}

			return _evolveFrame;
		}
	}
	
	public CrewEvolveConfirmFrame EvolveConfirmFrame
	{
		get
		{
			if (_evolveConfirmFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, evolveConfirmFramePrefab.gameObject);
				_evolveConfirmFrame = frameObj.GetComponent<CrewEvolveConfirmFrame>();
				// The cutscene's main camera is assigned only here, when the frame is first
				// created.
				UICutscenePlayer cutscene = frameObj.GetComponent<UICutscenePlayer>();
				cutscene._CullingMaskMainCamera = mainUICamera;
			}

			return _evolveConfirmFrame;
		}
	}

	/// <summary>
	/// Destroying the frame and clearing the cache makes the next EvolveConfirmFrame access build a
	/// fresh one, including the camera assignment.
	/// </summary>
	public void CleanEvolveConfirmFrame()
	{
		if (_evolveConfirmFrame != null)
		{
			GameObject.Destroy(_evolveConfirmFrame.gameObject);
			_evolveConfirmFrame = null;
		}
	}
	
	public CrewEvolveInterstitialFrame EvolveInterstitialFrame
	{
		get
		{
			if (_evolveInterstitialFrame == null)
			{
				GameObject frameObj = NGUITools.AddChild(gameObject, evolveInterstitialFramePrefab.gameObject);
				_evolveInterstitialFrame = frameObj.GetComponent<CrewEvolveInterstitialFrame>();
			}
			
			return _evolveInterstitialFrame;
		}
	}

	protected override void DoAwake()
	{
		_instance = this;
	}

	//invoked when user clicks sort button
	public void AdvanceSort()
	{
		// The sort cycles HP to Tier to Attack and back to HP. Any other value also moves to HP.
		if (currentSort == CrewSortType.SORT_HP)
		{
			currentSort = CrewSortType.SORT_TIER;
		}
		else if (currentSort == CrewSortType.SORT_TIER)
		{
			currentSort = CrewSortType.SORT_ATTACK;
		}
		else
		{
			currentSort = CrewSortType.SORT_HP;
		}
	}

	public string GetSortLabel()
	{
		switch(currentSort)
		{
		case CrewSortType.SORT_HP:
			return GameManager.TextManager.GetText("CARD_SORT_HP");
		case CrewSortType.SORT_TIER:
			return GameManager.TextManager.GetText("CARD_SORT_TIER");
		case CrewSortType.SORT_ATTACK:
		// Attack and any unlisted value share the attack label.
		default:
			return GameManager.TextManager.GetText("CARD_SORT_ATTACK");
		}
	}

	/// <summary>
	/// Used to organize cards according to the current sort
	/// </summary>
	public string GetSortString(BaseCardInstance card)
	{
		// HP is used both for its own case and as the fallback.
		int value = 0;
		switch(currentSort)
		{
		case CrewSortType.SORT_TIER:
			value = card.TierNum;
			break;
		case CrewSortType.SORT_ATTACK:
			value = card.Attack;
			break;
		case CrewSortType.SORT_HP:
		default:
			value = card.HP;
			break;
		}

		// D8 pads to eight digits, so tier 3, name "Zed", id 42 gives "99999996_Zed_00000042". The
		// highest stat sorts first, and the name and then the id break ties.
		return string.Format("{0:D8}_{1}_{2:D8}", MAX_SORT_VALUE - value, card.GetName(), card.GetId());
	}

	/// <summary>
	/// Used to organize things that aren't cards
	/// </summary>
	public string GetAbitrarySortString(int abitraryValue, string name)
	{
		// No inversion is applied here, so smaller values sort first. For example, 5 and "Bolt"
		// give "00000005_Bolt".
		return string.Format("{0:D8}_{1}", abitraryValue, name);
	}

	/// <summary>
	/// Returns false if card cannot be replaced
	/// </summary>
	public bool WarnIfDupeCards(BaseCardInstance card, BaseCardInstance squadCard = null)
	{
		// Check to see if we're adding a unique card to the squad; if so, we can't have two of them
		if (card != null && card.GetPrototype().unique)
		{
			// Despite the summary, this returns true after showing the warning, when the card is
			// unique and the main squad holds a duplicate. It returns false for a null card, a
			// non-unique card, or no duplicate.
			SquadInstance squad = GameManager.Player.SquadManager().GetMainSquad();

			BaseCardInstance dupe = squad.FindDupeOf(card);
			if (dupe != null)
			{
				// Passing squadCard lets a duplicate with the same Id pass without a warning. Any
				// other duplicate triggers the warning.
				if (squadCard == null || (squadCard != null && dupe.Id != squadCard.Id))
				{
					TextManager tm = GameManager.TextManager;
					string msg = tm.GetText("INVALID_SQUAD_DUPE_WARNING", "CharName", tm.GetTextByKey(dupe.GetPrototype().cardNameKey));
					TextFXManager.BubbleText(msg, "Card_c3po_Tier1", 2f, 3f);
					return true;
				}
			}
		}
		
		return false;
	}

}
