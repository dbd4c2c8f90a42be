/*
 * Builds and saves the player's mission progress. LoadData walks the location prototypes and
 * creates one instance per location. Each location's chapters, and their operations, are copied
 * into flat lists that the Find methods search by id. Chapters whose ids are in the saved unlock
 * list are unlocked during that walk, so the unlock list has to be read before any chapter is
 * built. AsData writes back the current operation id, data for operations with mastery above zero,
 * and the unlock list.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using SimpleJSON;

public class MissionManager : IPlayerData
{
	private List<MissionLocationInstance> _locations = new List<MissionLocationInstance>();
	private List<MissionChapterInstance> _chapters = new List<MissionChapterInstance>();
	private List<MissionOperationInstance> _operations = new List<MissionOperationInstance>();
	private List<string> _unlocks = new List<string>();
	private MissionOperationInstance _currentOperation = null;


	public void LoadData(JSONNode data)
	{
		// Unlocks are read before the location walk below, which relies on them to set each
		// chapter's unlocked state.
		foreach(JSONNode outer in data["unlocks"].AsArray)
		{
			_unlocks.Add( (string) outer );
		}

		foreach (MissionLocationPrototype locationAt in GameManager.DataManager.GetMissionLocations())
		{
			MissionLocationInstance locationInstance = new MissionLocationInstance(locationAt, data);
			_locations.Add( locationInstance );

			// Get all the chapters and save a flat list, but keep the children in the instances
			foreach (MissionChapterInstance chapterAt in locationInstance.GetChapters())
			{

				bool unlocked = _unlocks.Contains(chapterAt.Id);
				if (unlocked)
				{
					chapterAt.Unlock();
				}

				_chapters.Add( chapterAt );

				// Get all the operations and save a flat list, but keep the children in the instances
				_operations.AddRange( chapterAt.GetEvents() );
			}
		}

		// sort locations by order
		_locations.Sort( delegate(MissionLocationInstance x, MissionLocationInstance y) 
		{
			// Only locations are sorted by Order; the flat chapter and operation lists keep the
			// order of the prototype walk.
			return x.Order.CompareTo(y.Order);
		});

		
		if (data["current"]["operationPrototypeId"] != null)
		{
			// The current operation is looked up only after the flat operation list is built; an
			// id with no match leaves it null.
			_currentOperation = FindOperation((string)data["current"]["operationPrototypeId"]);
		}
	}

	public object AsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();

		dictionary["current"] = GetCurrentMissionAsData();
		dictionary["operations"] = GetOperationsAsData();
		dictionary["unlocks"] = _unlocks;

		return dictionary;
	}

	private object GetCurrentMissionAsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (_currentOperation != null)
		{
			dictionary["operationPrototypeId"] = _currentOperation.Id;
		}

		return dictionary;
	}

	private object GetOperationsAsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		foreach (MissionOperationInstance operationAt in _operations)
		{
			// Operations with zero mastery are left out of the save, so an untouched operation
			// writes nothing.
			if (operationAt.Mastery > 0)
			{
				dictionary[operationAt.Id] = operationAt.AsData();
			}
		}

		return dictionary;
	}


	public MissionOperationInstance CurrentMission
	{
		get { return _currentOperation; }
		set	{ _currentOperation = value; }
	}

	/// <summary>
	/// Gets the missions.
	/// </summary>
	/// <returns>The missions.</returns>
	/// <param name="forceAll">If set to <c>true</c>, return all locations. Defaults to <c>false</c>, which returns the conditionally available locations.</param>
	public List<MissionLocationInstance> GetMissions(bool forceAll = false)
	{
		if (forceAll)
		{
			// This returns the internal list itself, so a caller that changes it changes the
			// manager's state; FindAll below returns a new list.
			return _locations;
		}
		else
		{
			return _locations.FindAll (delegate (MissionLocationInstance obj) 
			{	
				return obj.ConditionallyAvailable();
			});
		}
	}

	public void UnlockChapter(MissionChapterInstance chapter)
	{
		// Null chapters and chapters already unlocked are ignored, so this path adds each id to
		// the unlock list at most once.
		if (chapter != null && !_unlocks.Contains(chapter.Id))
		{
			_unlocks.Add( chapter.Id );

			chapter.Unlock();
		}
	}

	public MissionLocationInstance FindLocation(string locationId)
	{
		MissionLocationInstance instance = _locations.Find( delegate(MissionLocationInstance obj) 
		{
			return (obj.Id.CompareTo( locationId ) == 0);
		});
		
		return instance;
	}

	public MissionChapterInstance FindChapter(string chapterId)
	{
		MissionChapterInstance instance = _chapters.Find( delegate(MissionChapterInstance obj) 
		{
			return (obj.Id.CompareTo( chapterId ) == 0);
		});
		
		return instance;
	}

	public MissionOperationInstance FindOperation(string operationId)
	{
		MissionOperationInstance instance = _operations.Find( delegate(MissionOperationInstance obj) 
		{
			return (obj.Id.CompareTo( operationId ) == 0);
		});
		
		return instance;
	}

}
