// Stand-in for the A* path-finding kit's Seeker: finds paths for its object; a path is the straight line between its ends.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    /// <summary>
    /// The path from start to end, handed to callback at once and returned.
    /// </summary>
    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        Path path = new Path();
        path.vectorPath.Add(start);
        path.vectorPath.Add(end);
        if (callback != null)
        {
            callback(path);
        }
        return path;
    }
}
