// Stand-in for the A* path-finding kit's AstarData: takes a path finder's saved nav data, which straight-line paths do not need.
namespace Pathfinding
{
    public class AstarData
    {
        /// <summary>
        /// The graphs stay as they are: paths here are straight lines and read nothing from the saved data.
        /// </summary>
        public void DeserializeGraphs(byte[] bytes)
        {
        }
    }
}
