/*
 * Holds one mission location's chapters, built from its prototype with the shared saved JSON and
 * sorted by Order, and derives the location's lock and availability state from them. Chapters call
 * back into it to find the next chapter.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SimpleJSON;
using Cytera.Core;

public class MissionLocationInstance
{
	private MissionLocationPrototype _prototype;
	private List<MissionChapterInstance> _chapters = new List<MissionChapterInstance>();

	public MissionLocationInstance(MissionLocationPrototype proto, JSONNode data)
    {
		_prototype = proto;

        foreach (MissionChapterPrototype chapDef in _prototype.chapters)
        {
            MissionChapterInstance chapInst = new MissionChapterInstance(this, chapDef, data);
            _chapters.Add(chapInst);
        }

        // Sorting lets GetNextInOrder and GetFirstChapter rely on list position.
        _chapters.Sort(delegate(MissionChapterInstance x, MissionChapterInstance y)
        {
            return x.Order.CompareTo(y.Order);
        });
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
        get { return _prototype.missionType; }
    }

	public string Image
	{
        get { return _prototype.image; }
	}

	public string SceneMusic
	{
        get { return _prototype.music; }
	}

    public bool ConditionallyAvailable()
    {
        // Available when at least one chapter meets its conditions now; future availability is not
        // counted here.
        MissionChapterInstance chapter = _chapters.Find(delegate(MissionChapterInstance obj)
        {
            return obj.ConditionallyAvailable(false);
        });

        return chapter != null;
    }
	
	public bool IsLocked()
	{
        if (Configure.GetBool("UNLOCK_ALL_MISSIONS", false))
        {
            return false;
        }

        // Special locations are never locked; other locations are unlocked as soon as any chapter
        // reports unlocked.
        if (MissionType == MissionType.Special)
        {
            return false;
        }

        MissionChapterInstance firstNotLockedChapter = _chapters.Find(delegate(MissionChapterInstance obj)
        {
            return obj.IsLocked() == false;
        });

        if (firstNotLockedChapter != null)
        {
            return false;
        }

        return true;
	}
	
	public List<MissionChapterInstance> GetChapters() 
	{
		// Returns a new filtered list that also includes chapters which will become available
		// later.
		return _chapters.FindAll(delegate(MissionChapterInstance obj) 
        { 
            return obj.ConditionallyAvailable(true); 
        });
    }
	
		
	public MissionChapterInstance GetNextInOrder(MissionChapterInstance missionChapter)
	{
		// The nearest chapter with a greater Order, or null after the last one.
		MissionChapterInstance next = _chapters.Find(delegate(MissionChapterInstance obj) 
		{
			return obj.Order > missionChapter.Order;
		});
		
		return next;
	}
	
	public MissionChapterInstance GetFirstChapter()
	{
		// Throws if the location has no chapters.
		return _chapters[0];
	}
}
