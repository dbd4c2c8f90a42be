/*
 * Loads resources from a fixed resource-tree root by draining the node's enumerator in a tight
 * loop instead of starting a coroutine, so the callbacks run before LoadResource returns.
 */
using UnityEngine;
using System.Collections;
using Cytera.Networking;

namespace Cytera.Core
{
    public class LocalSyncResourceService : IService, IResourceService
    {
        private readonly AbstractResourceNode rootNode;

        public LocalSyncResourceService( AbstractResourceNode rootNode )
        {
            this.rootNode = rootNode;
        }

        public void LoadResource<TType>(ResourceId id, ResourceReady<TType> successCallback, ResourceError errorCallback = null) where TType : Object
        {
            // Each MoveNext runs the node's work up to its next yield; whatever it yields is
            // ignored, so the loop blocks the caller until the enumerator ends.
            IEnumerator routine = rootNode.GetResource<TType>(id, successCallback, errorCallback);

            // iterate until done, simulated sync
            while (routine != null && routine.MoveNext()) ;
        }

        public WWWRequestPool RequestPool
        {
            // This service has no request pool, so callers get null.
            get { return null; }
        }

        public AbstractResourceNode GetResourceRoot()
        {
            return rootNode;
        }
    }

}
