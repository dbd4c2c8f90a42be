// Stand-in for the A* path-finding kit's RecastGraph: a nav-mesh graph's bounds.
using UnityEngine;

namespace Pathfinding
{
    public class RecastGraph
    {
        public Vector3 forcedBoundsCenter;
        public Vector3 forcedBoundsSize;

        /// <summary>
        /// The bounds stay as set: there is no scene geometry here to fit them to.
        /// </summary>
        public void SnapForceBoundsToScene()
        {
        }
    }
}
