/*
 * Owns the list of world frames and the currently focused world. Initialize builds the list once,
 * creating one MissionLocationOuterFrame per world from the player's missions. It records the
 * index of the first story world and the first special world, and focus then defaults to the first
 * story world. Lookups map between indices, frames and world instances, returning null or -1 when
 * nothing matches.
 */
using System.Collections.Generic;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;
using Cytera.MobileNetwork;
using UnityEngine;

public class MissionWorldBank : InitDependentMonoBehavior
{
	public MissionLocationInstance mFocusWorld { get; private set; }

	public List<GameObject> mWorldList = new List<GameObject>();
	/// <summary>
	/// Indices of the first special world and the first story world; each stays -1 when no such
	/// world exists.
	/// </summary>
	private int mFirstSpecial = -1;
	private int mFirstStory = -1;

	public void SetFocus(int index)
	{
		if ((mWorldList.Count > index) && (index > -1))
		{
			SetFocus(GetInstance(mWorldList[index]));
		}
	}

	public void SetFocusToStory()
	{
		if (mFirstStory > -1)
		{
			SetFocus(mFirstStory);
		}
	}

	public void SetFocusToSpecial()
	{
		if (mFirstSpecial > -1)
		{
			SetFocus(mFirstSpecial);
		}
	}

	public void SetFocus(MissionLocationInstance focus)
	{
		if (mFocusWorld == focus)
		{
			return;
		}

		mFocusWorld = focus;
	}

	public void SetFocusLabel()
	{
		GetComponent<MissionWorldLabel>().SetLabel(mFocusWorld, true); 
	}

	public int GetWorldCount()
	{
		return mWorldList.Count;
	}

	public bool IsSpecialWorld(int index)
	{
		bool specialWorld = false;
		if (mFirstSpecial > -1)
		{
			// Special worlds are the run from the first special world up to, but not including,
			// the first story world. For example, a first special of 0 and a first story of 3 make
			// indices 0 to 2 special. With no story world, mFirstStory is -1 and nothing counts as
			// special.
			specialWorld = (index >= mFirstSpecial) && (index < mFirstStory);
		}

		return specialWorld;
	}

	public MissionLocationInstance GetInstance(GameObject worldObject)
	{
		return worldObject.GetComponent<MissionLocationOuterFrame>().missionWorld;
	}

	public GameObject GetObject(MissionLocationInstance instance)
	{
		int index = GetIndex(instance);
	    if (index < 0)
	    {
	        return null;
	    }

	    return mWorldList[index];
	}

	public int GetIndex()
	{
		return GetIndex(mFocusWorld);
	}

	private int GetIndex(MissionLocationInstance worldInstance)
	{
		if (worldInstance == null)
		{
			return -1;
		}

		for (int i = 0; i < mWorldList.Count; i++)
		{
			if (mWorldList[i].GetComponent<MissionLocationOuterFrame>().missionWorld == worldInstance)
			{
				return i;
			}
		}

		return -1;
	}

	public void Push()
	{
		for (int i = 0; i < mWorldList.Count; i++)
		{
			// Every world frame is reparented back under the bank and hidden.
			mWorldList[i].transform.parent = transform;
			mWorldList[i].SetActive(false);
		}
	}

	public GameObject GetObject()
	{
		return GetObject(mFocusWorld);
	}

	public GameObject GetObject(int index)
	{
		return ((index >= 0) && (mWorldList.Count > index)) ? mWorldList[index] : null;
	}

	public void Initialize()
	{
		// Initialize builds the list only once; later calls return as soon as the list is filled.
		if (mWorldList.Count > 0)
		{
			return;
		}

		GameObject prefab = Resources.Load<GameObject>("Missions/MissionLocationOuterFrame");

		List<MissionLocationInstance> worlds = GameManager.Player.MissionManager().GetMissions(false);
		for (int i = 0; i < worlds.Count; i++)
		{
			GameObject world = GameObject.Instantiate(prefab) as GameObject;
			world.transform.parent = transform;
			var missionLocOuterFrame = world.GetComponent<MissionLocationOuterFrame>();

			missionLocOuterFrame.missionWorld = worlds[i];

            // Names combine a zero-padded index and the Id; for example, index 5 and Id 12 give
            // Location0005_12.
            world.name = string.Format("Location{0:D4}_{1}", i, worlds[i].Id);
			mWorldList.Add(world);
			world.SetActive(false);

			// Only the first story world and the first special world get _IsSpecial set; the
			// others keep the prefab's value.
			if (mFirstStory == -1 && worlds[i].MissionType == MissionType.Story)
			{
				missionLocOuterFrame._IsSpecial = false;
				mFirstStory = i;
			}
			else if (mFirstSpecial == -1 && worlds[i].MissionType == MissionType.Special)
			{
				missionLocOuterFrame._IsSpecial = true;
				mFirstSpecial = i;
			}
		}

		if (mWorldList.Count > 0)
		{
			gameObject.layer = mWorldList[0].layer;
		}

		if (mFocusWorld == null)
		{
			// With no story world this passes -1, which SetFocus ignores, so focus stays null.
			SetFocus(mFirstStory);
		}
	}
}
