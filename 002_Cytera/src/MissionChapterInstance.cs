/*
 * Holds the runtime state of one chapter inside a mission location. It builds one operation
 * instance per prototype operation from the shared saved JSON, keeps them sorted by Order, and
 * answers lock, availability, progress and navigation questions from their mastery values. Lock
 * state combines a config override, an optional ConditionChecker built from the prototype's
 * condition units, and a flag that only Unlock clears. The next chapter is found through the
 * parent location, while neighbouring operations come from the sorted list, and assigning a
 * thumbnail renderer starts an asynchronous texture swap.
 */
using System.Collections.Generic;
using SimpleJSON;
using System;
using UnityEngine;
using Cytera.Core;

public class MissionChapterInstance : IConditionDataSource
{
	private MissionLocationInstance _location;
	private MissionChapterPrototype _prototype;
    private Renderer _ThumbnailRenderer;
	/// <summary>
	/// Starts locked; Unlock is the only place that clears it, and nothing sets it back.
	/// </summary>
	private bool _locked = true;
	private List<MissionOperationInstance> _operations = new List<MissionOperationInstance>();
	
	public MissionChapterInstance(MissionLocationInstance parent, MissionChapterPrototype proto, JSONNode data)
	{
		_location = parent;
		_prototype = proto;

        // With no condition units the checker stays null, which IsLocked, ConditionallyAvailable
        // and GetSecsSinceStart treat as having no conditions.
        if (proto.conditionUnits.Count > 0)
        {
            _conditionChecker = new ConditionChecker(proto.conditionUnits, this);
        }

        foreach (MissionOperationPrototype def in _prototype.operations) 
		{
			// Every operation gets the same JSON and picks out its own saved mastery by id.
			MissionOperationInstance inst = new MissionOperationInstance(this, def, data);
			_operations.Add(inst);
		}

        // Sorting lets GetNextInOrder, GetPreviousInOrder, GetNextByProgress and GetFirstOperation
        // rely on list position; List.Sort is not stable, so operations sharing an Order value can
        // land in either relative order.
        _operations.Sort(delegate(MissionOperationInstance x, MissionOperationInstance y)
        {
            return x.Order.CompareTo(y.Order);
        });
	}

    /// <summary>
    /// Null when the prototype has no condition units; set only by the constructor.
    /// </summary>
    public ConditionChecker _conditionChecker { get; private set; }

	public MissionChapterPrototype Prototype 
	{
		get { return _prototype; }
	}

    public MissionLocationInstance ParentLocation
	{
		get { return _location; }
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

    public MissionType MissionType
    {
        get 
        {
            // A Special location forces every chapter in it to report Special, whatever the
            // chapter prototype says.
            if (ParentLocation.MissionType == MissionType.Special) 
            {
                return ParentLocation.MissionType;
            }
            
            return _prototype.missionType; 
        }
    }

	public string UnlockImage 
	{
		get { return _prototype.image; }
	}

	public Renderer ThumbnailRenderer 
	{
		get{ return _ThumbnailRenderer; }
		set
		{
			// Assigning the same renderer again does nothing, so no second texture request is
			// started.
			if(_ThumbnailRenderer == value)
				return;
			_ThumbnailRenderer = value;
			SwapThumbnailTexture(value);
		}
	}
	
	void SwapThumbnailTexture(Renderer target)
	{
		if(target == null)
			return;
		
		TextureResourceId textureResourceId = new TextureResourceId(_prototype.image, "MissionImages");
		// The renderer stays hidden until the texture arrives; if loading never succeeds it stays
		// disabled.
		target.enabled = false;
		target.gameObject.AddComponent<TextureResourceSwapper>().
			WithResourceId(textureResourceId).WithSuccessHandler(delegate(ResourceId aid, Texture2D tex) {
			// The renderer may have been destroyed while the texture loaded, which Unity's null
			// check catches.
			if(target != null)
			{
				target.material.mainTexture = tex;
				target.enabled = true;
			}
		});
	}

	public void Unlock()
	{
		_locked = false;
	}
	
	public long GetSecsSinceStart() 
	{
		// Without a checker the result is a sentinel, MaxValue while locked and MinValue once
		// unlocked; with a checker its remaining-seconds value replaces that entirely.
		long secsSinceStart = _locked ? Int64.MaxValue : Int64.MinValue;
		
        if (_conditionChecker != null)
        {
            secsSinceStart = _conditionChecker.GetSecondsUntilStartRemaining();
        }

		return secsSinceStart;
	}

    public bool ConditionallyAvailable(bool includingFutureAvailability)
    {
        if (_conditionChecker != null)
        {
            // Only includingFutureAvailability varies between callers; the other two arguments are
            // fixed for chapters.
            return _conditionChecker.IsAvailable(false, true, includingFutureAvailability);
        }

        return true;
    }
	
	public bool IsLocked()
	{
		// Checked before the config flag, so a chapter with no operations is locked even with
		// UNLOCK_ALL_MISSIONS set.
		if(_operations.Count == 0) 
			return true;

        if (Configure.GetBool("UNLOCK_ALL_MISSIONS", false))
        {
            return false;
        }

        // Meeting the conditions right now unlocks the chapter regardless of the _locked flag;
        // otherwise the flag decides.
        if (_conditionChecker != null && ConditionallyAvailable(false))
        {
            return false;
        }

        return _locked;
	}

    public string LockText()
    {
        return GameManager.TextManager.GetText(_prototype.lockText);
    }
	
	// Gets the mission events associated with this mission chapter
	public List<MissionOperationInstance> GetEvents()
	{
		return _operations;
	}
	
	// Gets the percent complete as a number 0-100
	public int GetProgress()
	{
		if(_operations.Count == 0) 
			return 0;
		
		// All operands are ints, so the division truncates before FloorToInt: 4 operations with 7
		// stars give 700 / 12 = 58.
		return Mathf.FloorToInt(100 * GetStarsUnlocked() / (_operations.Count * 3));
	}
	
	public int GetMinMastery()
	{
		// Starts at 3, the per-operation maximum GetProgress assumes, so an empty chapter reports
		// 3; masteries 3, 1, 2 give 1.
		int mastery = 3;

		for(int i = 0; i < _operations.Count; i++) 
		{
			mastery = Mathf.Min(_operations[i].Mastery, mastery);
		}

		return mastery;
	}
	
	public int GetStarsUnlocked()
	{
		int stars = 0;
		
		foreach(MissionOperationInstance missionEvent in _operations)
		{
			stars += missionEvent.Mastery;
		}
		
		return stars;
	}
	
	// Gets the active mission for this chapter
	public MissionOperationInstance GetNextByProgress()
	{
        if (this.ParentLocation.MissionType == MissionType.Special)
        {
            // In a Special location progress is not derived from mastery; the player's current
            // mission is returned only if it belongs to this chapter, otherwise the first
            // operation is.
            if (GameManager.Player.MissionManager().CurrentMission != null
                && GameManager.Player.MissionManager().CurrentMission.ParentChapter == this)
            {
                return GameManager.Player.MissionManager().CurrentMission;
            }
        }
        else
        {
            // Returns the operation just after the first drop in mastery: masteries 2, 2, 0, 0
            // give index 2, while 0, 0, 0 or 0, 1 fall through to the first operation.
            for (int i = 0; i < _operations.Count - 1; i++)
            {
                if (_operations[i].Mastery > _operations[i + 1].Mastery)
                {
                    return _operations[i + 1];
                }
            }
        }
		
        // Return the first mission of the group if we don't have progress
		return _operations[0];
	}
	
	public MissionChapterInstance NextChapter()
	{
		// Chapter order is owned by the parent location; this is null after the last chapter.
		return _location.GetNextInOrder(this);
	}

    public MissionOperationInstance GetNextInOrder(MissionOperationInstance missionEvent)
    {
        // Find scans the Order-sorted list, so this is the nearest later operation, or null for
        // the last one; operations with the same Order are skipped.
        MissionOperationInstance nextEvent = _operations.Find(delegate(MissionOperationInstance obj)
        {
            return obj.Order > missionEvent.Order;
        });

        return nextEvent;
    }

    public MissionOperationInstance GetPreviousInOrder(MissionOperationInstance missionEvent)
    {
        // FindLast gives the nearest earlier operation, or null for the first; IsLocked on the
        // operation uses this to unlock it once its predecessor has mastery.
        MissionOperationInstance prevEvent = _operations.FindLast(delegate(MissionOperationInstance obj)
        {
            return obj.Order < missionEvent.Order;
        });

        return prevEvent;
    }

    public MissionOperationInstance GetFirstOperation()
    {
        // The lowest-Order operation; throws if the chapter has none.
        return _operations[0];
    }

    public int GetLevel()
    {
        // Reports the player's level, not anything chapter-specific.
        return GameManager.Player.Level;
    }

    public int GetNumberOfUses()
    {
        // Always reports zero uses.
        return 0;
    }
}
