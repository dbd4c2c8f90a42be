using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/**
 * Defines places where two levels can connect togther by walking between them.  When two connections are linked the link is recorded
 * bidirectionally on both connections.
 *
 *		.linkedConnection = The connection it is linked to.
 *
 *		.wallGeometry = The geometry on this connection that can be visible if they are not connected.  Only the one at wallIndex is shown.
 *
 *		.openGeometry  = The geometry that may be shown when the connections are connected.
 *
 *			.doorLoaded = Whether or not we have built the doorPrefab and added it to the connection yet.
 *
 *			.doorPrefab = The prefab that will be instantiated for the door when applying the fill mode, and parented to
 *			the doorNode.
 *
 *			.doorNode  = The node the door prefab is added to as a child.
 *
 *			.fillMode  = Whether the connection shows a wall, a door to a room, a fake door, or is open.
 *
 *		.parent = The level part that contains the connection.
 *
 */
public class Connection : MonoBehaviour 
{
	public enum FillMode 
	{
		Wall,
		DoorToRoom,
		FakeDoor,
		Open,
	}

    public string type = string.Empty;

	public Transform doorPrefab;
    public Transform doorNode;
    public Transform[] wallGeometry;
    public Transform openGeometry;

	[HideInInspector]
	public FillMode fillMode;
    [HideInInspector]
    public bool autoOpen;
	[HideInInspector]
	public int wallIndex;
	
	[NonSerialized]
	private LevelPart parent;

	[HideInInspector]
	public Connection linkedConnection;
	
	[NonSerialized]
	private bool doorLoaded = false;

	//gets the parent level part
	public LevelPart LevelPartParent
	{
		get
		{
			// The lookup result is cached on first access. If no LevelPart is found up the
			// hierarchy it stays null and the search runs again next time.
			if(this.parent == null)
			{
				for(Transform t = this.transform; t != null; t = t.parent)
				{
					//look for a level part
					this.parent = t.GetComponent<LevelPart>();
					if(this.parent != null)
					{
						//found it
						break;
					}
				}
			}

			return this.parent;
		}
	}

	/**
	 * Updates the visibility of all the different segments that can be visible based on whether or not it has been connected already.
	 *
	 *      Update any auto-open calls on the bunk bed style doors.
	 *
	 */
	public void ApplyFillMode ()
	{
		if(this.fillMode == FillMode.DoorToRoom || this.fillMode == FillMode.FakeDoor )
		{
			this.SetWallVisible(false);
			this.SetDoorVisible(true);
			this.SetOpenVisible(true);
			// The door prefab is built only once for each connection. doorLoaded is not
			// serialized, so a reloaded object builds it again.
			if(this.doorLoaded == false && this.doorPrefab != null)
			{
				GameObject instance  = UnityEngine.Object.Instantiate(this.doorPrefab.gameObject) as GameObject;
				// Unparents the doorNode's existing children before the new door is attached.
				doorNode.DetachChildren();
				if (instance != null) 
				{
					// Parent is set without changing the transform, so the door keeps its prefab
					// pose relative to the node.
					instance.transform.SetParentWithoutTransforming(doorNode);
					if(fillMode == FillMode.DoorToRoom)
					{
						if (autoOpen)
						{
							instance.AddComponent<DoorAutoOpenAnimationTrigger>();//attach to the new door.
						}
					}
					else
					{
						// A fake door moves its whole hierarchy to the Default layer, which drops
						// any layer-based behaviour the prefab had.
						foreach(Transform t in instance.GetComponentsInChildren<Transform>())
						{
							t.gameObject.layer = LayerMask.NameToLayer("Default");
						}
					}
				}
				this.doorLoaded = true;
			}
		}
		else if (this.fillMode == FillMode.Wall)
		{
			this.SetWallVisible(true);
			this.SetDoorVisible(false);
			this.SetOpenVisible(false);
		}
		else if (this.fillMode == FillMode.Open)
		{
			this.SetWallVisible(false);
			this.SetDoorVisible(false);
			this.SetOpenVisible(true);
		}
	}

	/**
	 * Returns true if it is possible to connect from here to another connection.
	 * 
	 * @return bool Whether or not it is possible.
	 */
	public bool IsConnectable() 
	{
		// you can only connect when there is no connection yet.
		if ( this.linkedConnection == null ) 
		{
			// you only return true if the fillMode is door, or open.
			return ( this.fillMode == FillMode.DoorToRoom || this.fillMode == FillMode.Open );
		}
		// A linked connection is never connectable, whatever its fill mode.
		return ( false );
	}

	/**
	 * Breaks the connection this connection object makes.
	 * 
	 * @return bool Whether or not it connected to another connection that then needed to have its connection removed.
	 * 
	 */
	public bool BreakConnection() 
	{
		bool broke = false;

		if ( this.linkedConnection != null ) 
		{
			// Clears both sides so the link stays symmetric; the other end must be cleared before
			// this reference is lost.
			this.linkedConnection.linkedConnection = null;
			this.linkedConnection = null;
			
			broke = true;
		}

		return( broke );
	}

	//turn wall geometry on or off
	public void SetWallVisible(bool visible)
	{
	    if (wallGeometry != null)
	    {
	        for (int i = 0, e = wallGeometry.Length; i < e; i++)
	        {
                // Only the wall at wallIndex can be shown. An index outside the array hides every
                // wall.
                wallGeometry[i].gameObject.SetActive(visible && this.wallIndex == i);
	        }
	    }
	}

	//turn open geometry on or off
	public void SetOpenVisible(bool visible)
	{
	    if (openGeometry != null)
	    {
	        openGeometry.gameObject.SetActive(visible);
	    }
	}

	//turn door node on or off
	public void SetDoorVisible(bool visible)
	{
	    if (doorNode != null)
	    {
	        doorNode.gameObject.SetActive(visible);
	    }
	}

    /// <summary>
    /// Get a list of all wall names on this connection.
    /// </summary>
    /// <returns>list of wall names on this connection</returns>
    public string[] GetWallNames()
    {
        List<string> names = new List<string>();
        if (wallGeometry != null)
        {
            foreach(Transform t in wallGeometry)
            {
                names.Add(t.name);
            }
        }

        return names.ToArray();
    }

} //class
