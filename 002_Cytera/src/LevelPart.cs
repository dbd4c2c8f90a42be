/*
 * Level piece component that answers queries about the connections, spawns, camera marks and
 * furniture among its children, and edits those children. Connections, object spawns and placed
 * furniture are cached in non-serialized arrays on first request. Every method here that adds or
 * removes furniture resets the furniture cache to null, so the next read rescans. Connection
 * queries match on type and on whether a connection is linked. Intersects compares the bounds
 * colliders of two parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LevelPart : MonoBehaviour {

    public Transform bounds;

    [HideInInspector]
    public string originalPrefabAssetPath;

    [NonSerialized]
    private Connection[] connections;

    [NonSerialized]
    private ObjectSpawn[] objSpawns;

    [NonSerialized]
    private PlacedFurniture[] placedFurniture;

    /// <summary>
    /// Unlike connections, enemy spawns and camera marks are not cached. Each call rescans all
    /// children, inactive ones included.
    /// </summary>
    public EnemySpawn[] GetEnemySpawns()
    {
        return GetComponentsInChildren<EnemySpawn>(true);
    }

    public CameraMark[] GetCameraMarks()
    {
        return GetComponentsInChildren<CameraMark>(true);
    }

    public Connection[] GetConnections()
    {
        // An empty cached array counts as uncached, so a part with no connections repeats the
        // child scan on every call.
        if(connections == null || connections.Length == 0)
        {
            connections = GetComponentsInChildren<Connection>(true);
        }
        return connections;
    }

    public Connection GetConnectionByName(string connName)
    {   
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            if(conn.name == connName)
                return conn;
        }
        return null;
    }

    public PlacedFurniture GetPlacedFurnitureByName(string furniName) {
        PlacedFurniture[] placedFurni = GetPlacedFurniture();
        foreach(PlacedFurniture placed in placedFurni) {
            if(placed.name == furniName)
                return placed;
        }
        return null;
    }
    /// <summary>
    /// BreakConnection is called on every connection, because |= does not short-circuit. The method
    /// returns true if any of those calls returned true.
    /// </summary>
    public bool BreakConnections()
    {
        bool madeChanges = false;
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            madeChanges |= conn.BreakConnection();
        }
        return madeChanges;
    }

    public ObjectSpawn[] GetObjectSpawns()
    {
        if(objSpawns == null) {
            objSpawns = GetComponentsInChildren<ObjectSpawn>(true);
            if(objSpawns == null)
                objSpawns = new ObjectSpawn[0];
        }
        return objSpawns;
    }

    public ObjectSpawn GetObjectSpawnByName(string spawnName)
    {
        foreach(ObjectSpawn spawn in GetObjectSpawns())
        {
            if(spawn.name == spawnName)
                return spawn;
        }
        return null;
    }

    public PlacedFurniture[] GetPlacedFurniture()
    {
        if(placedFurniture == null) {
            placedFurniture = GetComponentsInChildren<PlacedFurniture>(true);
            if(placedFurniture == null)
                placedFurniture = new PlacedFurniture[0];
        }
        return placedFurniture;
    }


    public void AttachFurniture(PlacedFurniture furni)
    {
        furni.transform.SetParentWithoutTransforming(transform);
        furni.gameObject.layer = LayerMask.NameToLayer("Pathable");
        // Clearing the cache lets the next GetPlacedFurniture call pick up the new child.
        placedFurniture = null;
    }

    public PlacedFurniture AttachNewFurniture(UnityEngine.Object prefab) {
        GameObject furniGO = GameObject.Instantiate(prefab) as GameObject;
        PlacedFurniture furni = furniGO.AddComponent<PlacedFurniture>();
        AttachFurniture(furni);
        return furni;
    }

    /// <summary>
    /// DestroyImmediate removes the object at once rather than at the end of the frame, and the
    /// cache is then dropped.
    /// </summary>
    public void DettachFurniture(PlacedFurniture furni)
    {
        furni.transform.parent = null;
        GameObject.DestroyImmediate(furni.gameObject);
        placedFurniture = null;
    }

    /// <summary>
    /// The spawn is set as parent through SetParentWithoutTransforming, then the parent setter,
    /// which keeps world position, moves the furniture under this part. The spawn is only an
    /// intermediate parent.
    /// </summary>
    public void AttachFurnitureAtSpawn(PlacedFurniture pf, ObjectSpawn spawn)
    {
        pf.transform.SetParentWithoutTransforming(spawn.transform);
        pf.transform.parent = transform;
        placedFurniture = null;
    }

    public bool HasMatchingConnection(Connection connection)
    {
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            if(conn.type == connection.type)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Results are appended to the caller's list, so several parts can fill one store. A match
    /// needs an equal type and IsConnectable() to be true.
    /// </summary>
    public void GetMatchingOpenConnections(Connection connection, List<Connection> store)
    {
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            if(conn.type == connection.type && conn.IsConnectable())
            {
                store.Add(conn);
            }
        }
    }


    /// <summary>
    /// Unlinked means linkedConnection is null. HasOpenConnection uses the same test but stops at
    /// the first hit.
    /// </summary>
    public Connection[] GetUnlinkedConnections()
    {
        List<Connection> conns = new List<Connection>();
        Connection[] allConns = GetConnections();
        foreach(Connection conn in allConns)
        {
            if(conn.linkedConnection == null) {
                conns.Add(conn);
            }
        }
        return conns.ToArray();
    }

    public bool HasOpenConnection()
    {
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            if(conn.linkedConnection == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Both colliders are enabled only for the bounds read, then disabled. They end up off whatever
    /// their state was before the call.
    /// </summary>
    public bool Intersects(LevelPart otherPart)
    {
        Collider a = bounds.collider;
        Collider b = otherPart.bounds.collider;

        a.enabled = b.enabled = true;
        bool isColiding = a.bounds.Intersects(b.bounds);
        a.enabled = b.enabled = false;

        return isColiding;
    }

    public void ApplyConnections()
    {
        Connection[] conns = GetConnections();
        foreach(Connection conn in conns)
        {
            conn.ApplyFillMode();
        }
    }

    /// <summary>
    /// Destroys furniture whose named spawn reports IsBlocking and clears the cache after each
    /// removal. The loop continues over the array fetched at the start.
    /// </summary>
    public void FixFurni() {
        PlacedFurniture[] placedFurni = GetPlacedFurniture();
        foreach(PlacedFurniture furni in placedFurni) {
            if(!String.IsNullOrEmpty(furni.spawn) && GetObjectSpawnByName(furni.spawn).IsBlocking()) {
                GameObject.DestroyImmediate(furni.gameObject);
                placedFurniture = null;
            }
        }
    }

    /// <summary>
    /// Loops until no child is found under a GUID-suffixed name. A clash is very unlikely, so one
    /// pass is the usual case.
    /// </summary>
    private string GetUniqueSpawnName()
    {
        while(true)
        {
            string guid = "BattleSpawn_" + System.Guid.NewGuid();
            if(transform.FindChild(guid) != null)
                continue;
            else
                return guid;
        }
    }

    private string GetUniqueMarkName()
    {
        while(true)
        {
            string guid = "CameraMark_" + System.Guid.NewGuid();
            if(transform.FindChild(guid) != null)
                continue;
            else
                return guid;
        }
    }

    public void AddNewEmemySpawn()
    {
        GameObject addedSpawn = new GameObject(GetUniqueSpawnName(), typeof(EnemySpawn));

        addedSpawn.transform.SetParentWithoutTransforming(transform);
    }

    public void AddNewCameraMark()
    {
        GameObject addedMark = new GameObject(GetUniqueMarkName(), typeof(CameraMark));
        addedMark.transform.SetParentWithoutTransforming(transform);
    }

    public void ResetPlacedFurnitureCache() {
        placedFurniture = null;
    }

    public void ApplyFurnitureSettings() {
        PlacedFurniture[] furnis = GetPlacedFurniture();
        // Walks the cached array from the last index to the first and deactivates furniture
        // flagged hideAtStart.
        for(int i = furnis.Length; --i >= 0; ) {
            if(furnis[i].hideAtStart) {
                furnis[i].gameObject.SetActive(false);
            }
        }
    }
}
