using Cytera.Networking;

namespace Cytera.Core
{
    /// <summary>
    /// Loads resources through a tree of resource nodes.
    /// </summary>
    public interface IResourceService
    {
        void LoadResource<TType>(ResourceId id, ResourceReady<TType> successCallback, ResourceError errorCallback = null) where TType : UnityEngine.Object;

        WWWRequestPool RequestPool { get; }

        AbstractResourceNode GetResourceRoot();
    }
}
