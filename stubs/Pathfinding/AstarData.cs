// Stand-in for the A* path-finding kit's AstarData: loads a path finder's graphs from saved nav data.
namespace Pathfinding
{
    public class AstarData
    {
        private AstarPath _owner;

        public AstarData(AstarPath owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The saved graph is replaced by a fresh one: paths here are straight lines and read
        /// nothing from it.
        /// </summary>
        public void DeserializeGraphs(byte[] bytes)
        {
            _owner.graphs = new RecastGraph[] { new RecastGraph() };
        }
    }
}
