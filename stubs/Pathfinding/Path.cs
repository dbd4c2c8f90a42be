// Stand-in for the A* path-finding kit's Path: the points of a found path, start to end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();

        /// <summary>
        /// Link used by the path pool's lock-free stack.
        /// </summary>
        public Path next;
    }
}
