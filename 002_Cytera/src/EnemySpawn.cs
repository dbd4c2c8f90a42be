/*
 * Gives an enemy spawn marker a footprint and a lazily created child mark, both chosen by a switch
 * on its size type, so a new size needs a case in each method.
 */
using System;
using UnityEngine;

/**
 * Represents an enemy spawn marker.
 * 
 */
public class EnemySpawn : MonoBehaviour 
{
	public enum SpawnSize
	{
        MEDIUM
	}
	
	public SpawnSize type;
	
	[NonSerialized] private GameObject mark;
	
	private static readonly Color UnselectedColor = new Color(1f, 0f, 0f, 0.4f);
	private static readonly Color SelectedColor = new Color(1f, 0f, 0f, 1f);
	
	/// <summary>
	/// MEDIUM gives a 5 by 1 footprint together with GetDepth; any other value returns 1.
	/// </summary>
	public float GetWidth()
	{
		switch(type)
		{
		    case SpawnSize.MEDIUM:
				return 5;
		}

		return 1;
	}

	public float GetDepth()
	{
		switch(type)
		{
             case SpawnSize.MEDIUM:
				return 1;
		}
		
		return 1;
	}
	
	public float GetGrabRadius()
	{
		switch(type)
		{
			case SpawnSize.MEDIUM:
				return 999;
		    default:
                return 0;
		}
	}
	
	/// <summary>
	/// Built once and cached; for MEDIUM the mark sits 6 units along local z, turned 180 degrees so
	/// its forward axis points back at the spawn.
	/// </summary>
	public Transform GetMark()
	{
		if(mark == null)
		{
			switch(type)
			{
				case SpawnSize.MEDIUM:
                    mark = new GameObject ( "Camera Mark" );
                    mark.transform.parent = this.transform;
                    mark.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    mark.transform.localPosition = new Vector3(0f, 0, 6f);
                    break;
            }
        }
        
       	return(mark.transform);
	}
}
