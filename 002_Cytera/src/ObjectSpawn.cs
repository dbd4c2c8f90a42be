/*
 * Spawn point that counts as blocking when its connection is set and its fill mode is not Wall.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSpawn : MonoBehaviour
{
    public Connection blocksConnection;
    public List<string> acceptableObjects;

    public bool IsBlocking()
    {
        return (blocksConnection != null && blocksConnection.fillMode != Connection.FillMode.Wall);
    }
}
