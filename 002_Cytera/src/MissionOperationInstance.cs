/*
 * Represents one playable mission operation: it restores its mastery from saved JSON, exposes
 * prototype settings and localized text, and runs the play cycle. StartEvent checks the squad and
 * energy and queues a start transaction; once the server answers, it keeps the returned rewards
 * and switches the UI to a battle context. CompleteEvent later queues a win or fail transaction
 * and clears the chosen helper. Mastery drives lock state, which difficulties are open, which
 * options apply and how the squad is checked, and level and squad pools are fetched lazily and
 * cached.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using SimpleJSON;
using Cytera.Core;

public class MissionOperationInstance : IMissionInstance, IEnergyDeductor, IPlayerData
{
	public enum DifficultyEnum { Easy = GameConstants.DIFFICULTY_EASY, Medium = GameConstants.DIFFICULTY_MEDIUM, Hard = GameConstants.DIFFICULTY_HARD }
	private readonly MissionChapterInstance _parent;
    private readonly MissionOperationPrototype _prototype;

	private LevelPoolPrototype _levelPool = null;
    private SquadPoolPrototype _squadPool = null;

	/// <summary>
	/// Only raised, never lowered, by UpdateMastery; 0 when saved data has none.
	/// </summary>
	private int _mastery;

	/// <summary>
	/// 0 until AssignDifficultyLevel is called, a value GetHintTag and GetDifficultyEL treat as
	/// unknown and map to easy.
	/// </summary>
	private int _difficultySelected;
	private IMissionHelper _missionHelper;

	public MissionOperationInstance(MissionChapterInstance parent, MissionOperationPrototype proto, JSONNode data)
	{
		_parent = parent;
		_prototype = proto;

        // Missing saved data leaves mastery at 0, the never-completed state.
        if (data["operations"][proto.id]["mastery"] != null)
        {
            _mastery = data["operations"][proto.id]["mastery"].AsInt;
        }
	}

    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Only mastery is written out; the selected difficulty and helper are not.
        data["mastery"] = _mastery;
        return data;
    }

    public MissionOperationPrototype Prototype
    {
        get { return _prototype; }
    }

	public MissionChapterInstance ParentChapter
	{
		get { return _parent; }
	}

	public string Id
	{
		get { return _prototype.id; }
	}

    public int Order
	{
		get { return _prototype.order; }
	}

	public string Title
   	{
        get { return GameManager.TextManager.GetText(_prototype.title); }
	}

    public string Desc
    {
        get { return GameManager.TextManager.GetText(_prototype.desc); }
    }

    public string EasyButtonText
    {
        get { return GameManager.TextManager.GetText(_prototype.easyButtonText); }
    }

    public string MedButtonText
    {
        get { return GameManager.TextManager.GetText(_prototype.mediumButtonText); }
    }

    public string HardButtonText
    {
        get { return GameManager.TextManager.GetText(_prototype.hardButtonText); }
    }

	public string Image
	{
        get { return _prototype.image; }
	}

    public string WinText
    {
        get { return GameManager.TextManager.GetText(_prototype.winText); }
    }

    public string LoseText
    {
        get { return GameManager.TextManager.GetText(_prototype.loseText); }
    }

	public string HintButtonTitleKey
	{
		get { return _prototype.HintButtonTitleKey; }
	}

	public string HintButtonBodyKey
	{
		get { return _prototype.HintButtonBodyKey; }
	}

    public bool AllowHelpers
    {
        get { return CheckOption(_prototype.allowHelpers); }
    }

    public bool AllowContinue
    {
        get { return CheckOption(_prototype.allowContinue); }
    }
    
	public string SceneMusic
	{
        get 
        {
            // If this is the first event in a chapter, play the chapter music
            if (ParentChapter.ParentLocation.GetFirstChapter().GetFirstOperation() == this)
            {
                return ParentChapter.ParentLocation.SceneMusic;
            }

            return GameManager.SoundManager.GetRandomWorldMusic();
        }
	}

    protected bool CheckOption(MissionMasteryOption option)
    {
        // First applies only before any mastery and Repeat only after, so such an option switches
        // on or off once the operation is first completed.
        return (option == MissionMasteryOption.Always ||
            (option == MissionMasteryOption.First && _mastery == 0) ||
            (option == MissionMasteryOption.Repeat && _mastery > 0));
    }

    // Public methods for other scripts

    public List<string> GetLevelFiles()
    {
        CheckLevelPool();

        // Fixed selection uses the whole pool in its stored order.
        if (_prototype.selectionType == MissionSelectionType.Fixed)
        {
            return _levelPool.levels.ToList();
        }

        List<string> levels = new List<string>();

        // One level file per five opponents, rounded up: 7 opponents give Ceil(1.4) = 2 files and
        // 0 opponents give none; picks are random with replacement, so a file can repeat.
        int firstChoice = Mathf.CeilToInt(_prototype.numOpponents / 5f);
        int poolCount = _levelPool.levels.Count();

        for (int i = 0; i < firstChoice; i++)
        {
            levels.Add(_levelPool.levels[GameConstants.RANDOM.Next(poolCount)]);
        }
        return levels;
    }

    public string GetBlueprint()
    {
        CheckLevelPool();
        return _levelPool.blueprint;
    }

    public List<string> GetOpponents()
	{
        CheckSquadPool();

        // A pool smaller than the requested count is returned whole rather than padded with
        // repeats.
        if (_prototype.selectionType == MissionSelectionType.Fixed || _squadPool.squads.Count() < this.NumOpponents)
        {
            return _squadPool.squads.ToList();
        }

        List<string> squads = new List<string>();

        int poolCount = _squadPool.squads.Count();

        // Random picks with replacement, so the same squad can appear more than once.
        for (int i = 0; i < _prototype.numOpponents; i++)
        {
            squads.Add(_squadPool.squads[GameConstants.RANDOM.Next(poolCount)]);
        }

        return squads;
    }

    public MissionSelectionType SelectionType
    {
        get { return _prototype.selectionType; }
    }

	public int NumOpponents
	{
		// Fixed missions report 0 because their opponents are the whole squad pool.
		get { return this.SelectionType == MissionSelectionType.Fixed ? 0 : _prototype.numOpponents; }
	}
	
	public int Mastery
	{
		get { return _mastery; }
    }
	
	public void UpdateMastery(int level)
	{
		// A level at or below the current mastery is ignored.
		if(level > _mastery)
		{
			_mastery = level;
		}
    }
	
	private void CheckLevelPool()
	{
		// Fetched on first use and cached; if the lookup returns null it is tried again on the
		// next call.
		if(_levelPool == null)
		{
			_levelPool = GameManager.DataManager.GetLevelPool(_prototype.levelPool);
		}
    }
	
	private void CheckSquadPool()
	{
		if(_squadPool == null)
		{
			_squadPool = GameManager.DataManager.GetSquadPool(_prototype.squadPool);
		}
	}
	
	public bool IsLocked(bool checkChapter = true)
	{
        // Checks run in order: config override, Special chapter, own mastery, the previous
        // operation's mastery, then, for the first operation only, the chapter's lock.
        if (Configure.GetBool("UNLOCK_ALL_MISSIONS", false))
        {
            return false;
        }

        if (ParentChapter.MissionType == MissionType.Special)
        {
            return false;
        }

		// If it has mastery or the previous mission has mastery, then it is unlocked.
		if(Mastery > 0)
			return false;

		// Only the immediately preceding operation counts, so clearing an earlier one does not
		// unlock this one; with checkChapter false, a first operation without mastery stays
		// locked.
		MissionOperationInstance prevMission = ParentChapter.GetPreviousInOrder(this);		
        if (prevMission != null && prevMission.Mastery > 0)
			return false;

        // If it has no previous mission and the chapter is not locked then enable it.
        if (checkChapter && prevMission == null && !ParentChapter.IsLocked())
            return false;

		return true;
    }
	
	public bool DifficultyLocked(int difficulty, bool checkConfig = true)
	{
        if (checkConfig && Configure.GetBool("UNLOCK_ALL_DIFFICULTIES", false))
        {
            return false;
        }
		// Each mastery level opens one more difficulty: mastery 0 allows difficulties up to 1,
		// mastery 1 up to 2.
		return difficulty > Mastery + 1;
    }

    // Get next mission within chapter progression; does NOT include next MissionEvent in another chapter
    public MissionOperationInstance NextMission()
    {
        return _parent.GetNextInOrder(this);
    }

	public bool AutoShowMissionHint()
	{
		// Auto-shows only when the data property is 1, the operation has never been completed and
		// its hint body is not one of the standard hints.
		return GameManager.DataManager.GetPropAsInt("EnabledAutoPopMissionHint", false) == 1
			&& Mastery == 0
			&& !GameConstants.STANDARD_MISSION_HINTS.Contains(this.HintButtonBodyKey);
	}

	public void AssignHelper(IMissionHelper helper)
	{
		_missionHelper = helper;
	}

	public IMissionHelper GetHelper()
	{
		return _missionHelper;
	}

	public void AssignDifficultyLevel(int difficulty)
	{
		_difficultySelected = difficulty;
	}

    public int GetDifficultySelected()
    {
        return _difficultySelected;
    }

	public string GetHintTag()
	{
		// Cases 1 to 3 select the easy, medium and hard tags; anything else, including the 0 left
		// before a difficulty is assigned, logs and falls back to easy.
		switch(_difficultySelected)
		{
			case 1:
			{
				return _prototype.easyHintTag;
			}
			case 2:
			{
				return _prototype.medHintTag;
			}
			case 3:
			{
				return _prototype.hardHintTag;
			}
			default:
			{
                GameLog.LogAlways("[MissionEvent] Received unknown difficulty: " + _difficultySelected + ". Setting to easy.");
				return _prototype.easyHintTag;
			}
		}
	}

    public int GetDifficultyEL()
    {
        // Same mapping and fallback as GetHintTag, applied to the per-difficulty EL values.
        switch (_difficultySelected)
        {
            case 1:
                return _prototype.easyEL;
            case 2:
                return _prototype.medEL;
            case 3:
                return _prototype.hardEL;
            default:
                GameLog.LogAlways("[MissionEvent] Received unknown difficulty: " + _difficultySelected + ". Setting to easy.");
                return _prototype.easyEL;
        }
    }

	private bool CanStartEvent()
	{
        // The squad check runs first with its alerts; energy is checked only when the squad
        // passes.
        bool canStart = CheckMissionSquad()
			&& GameManager.Player.EnergyManager().CheckEnergy(this);

		return canStart;
    }

	public bool StartEvent()
	{
		// Results from a previous run are cleared before the new start so they cannot carry over.
		_completeTransaction = null;
		_missionRewards = null;
		bool canStart = CanStartEvent();
		if(canStart)
		{
			MissionStartTransaction tran = new MissionStartTransaction(this);
			// The battle UI opens only when the server completes this transaction, so a true
			// return means the start was queued, not that it succeeded.
			tran.OnServerComplete = ExecuteBattleContext;
			GameManager.TransactionManager.QueueTransaction(tran);
		
			if(GameManager.ReportingManager.ShouldReport("INFO_THRESHOLD"))
			{
				GameManager.InstrumentationManager.StartTimer("MISSION_PLAY");
			}
		}	
		return canStart;
    }

    private void ExecuteBattleContext(IPlayerTransaction tran)
    {
        // Rewards come with the start transaction, so they are known before the battle is played.
        _missionRewards = (tran as MissionStartTransaction).Rewards;
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionBattleContext(this), false));
    }
	
	/// <summary>
	/// Inventory over its card or part limits fails before any squad requirement is checked; with
	/// alert set, a dialog is shown whose completion runs resetState.
	/// </summary>
	public bool CheckMissionSquad(bool alert = true, OnCompleteDelegate resetState = null)
	{
        // check that your squad is valid
        if (GameManager.Player.InventoryManager().OverCardLimit > 0 || GameManager.Player.InventoryManager().OverPartLimit > 0)
        {
            if (alert)
            {
                InvalidInventoryCountDialog dialog = GameManager.DialogManager.ForceDialog<InvalidInventoryCountDialog>();
                dialog.OnComplete = resetState;
            }
            return false;
        }

        // Check requirements
        SquadCheck check = new SquadCheck(GameManager.Player.SquadManager().GetMainSquad(), _prototype.maxCrew);
        // Only a never-completed operation runs the full check; any mastery switches it to
        // tagsOnly.
        check.tagsOnly = _mastery != 0;
        check.AddRequiredCards(_prototype.requiredCards);
        check.AddExcludedCards(Prototype.excludedCards);
        check.Execute();
        // The result is returned either way; alert only controls whether the dialog appears.
        if (!check.IsValid && alert)
        {
            InvalidMissionSquadDialog dialog = GameManager.DialogManager.ForceDialog<InvalidMissionSquadDialog>();
            dialog.OnComplete = resetState;
            dialog.SetErrors(check.Errors);
        }

        return check.IsValid;
	}
	
	public bool CheckHelperValid(BaseCardInstance card)
	{
		string cardBase = card.GetPrototype().cardBase;
		// A helper card is rejected when its card base is on the excluded list the squad check
		// also uses.
		return !Prototype.excludedCards.Contains(cardBase);
	}

    public bool CheckHelper(bool alert = true)
    {
        // Valid when helpers are not allowed in the current mastery state or one is already
        // assigned; otherwise, with alert set, the helper chooser is opened and false is returned.
        bool valid = !AllowHelpers || _missionHelper != null;
        if (!valid && alert)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new HelperChooserContext(this), false));
        }
        return valid;
    }

    public void CompleteEvent(bool win, TransactionCompleteDelegate onComplete)
	{
		if(win)
		{
			_completeTransaction = new MissionCompleteTransaction(this);
		}
		else
		{
            _completeTransaction = new MissionFailTransaction(this);
		}
		// The helper is cleared on every completion, so CheckHelper asks for a new one next run
		// whenever helpers are allowed.
		_missionHelper = null;
		_completeTransaction.OnClientComplete = onComplete;
		GameManager.TransactionManager.QueueTransaction(_completeTransaction);
		
		if(GameManager.ReportingManager.ShouldReport("INFO_THRESHOLD"))
		{
			string result = win ? "WIN" : "LOSE";
			// Stops the timer started in StartEvent, tagging it with the operation id and result,
			// so an operation with id op1 that wins reports op1_WIN.
			GameManager.InstrumentationManager.StopAndReportTimer(
				"MISSION_PLAY", "LOAD_TIMES_THRESHOLD", "MISSION_PLAY", 
				string.Format("{0}_{1}", Id, result));
		}
    }
	
	#region IEnergyDeductor implementatation
	
	public int EnergyCost()
	{
        return _prototype.energyCost;
	}
	
	#endregion IEnergyDeductor implementatation
	
	#region IMissionInstance implementation
	
	public override int GetMasteryLevel()
	{
		return _mastery;
	}
	
	public override string GetMissionText()
	{
        // Reads the live battle result rather than stored state, so it is only meaningful right
        // after the battle it describes.
        return GameManager.TextManager.GetText(GetWinState() ? this.Prototype.winText : this.Prototype.loseText);
    }

    public bool GetWinState()
    {
        return BattleManager.Instance.DidPlayerWin();
    }

	#endregion IMissionInstance implementation
}
