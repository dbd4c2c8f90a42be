using System;
using UnityEngine;
using System.Collections;
using Cytera.Networking;

namespace Cytera.Core
{
    /// <summary>
    /// A Unity MonoBehaviour-derived resource service that starts coroutines to load resources.
    /// </summary>
    public class ASyncResourceService : MonoBehaviour, IService, IResourceService
    {
        protected AbstractResourceNode rootNode;
        protected WWWRequestPool requestPool;

        /// <summary>
        /// Unity runs Start before the first Update, so RequestPool is null until then.
        /// </summary>
        private void Start()
        {
            requestPool = gameObject.GetComponent<WWWRequestPool>();
            if (requestPool == null)
            {
                this.requestPool = this.gameObject.AddComponent<WWWRequestPool>();
            }
            else
            {
                // An existing pool on the GameObject is reused but emptied.
                this.requestPool.ClearPool();
            }
        }

        public void SetResourceRoot(AbstractResourceNode root)
        {
            rootNode = root;
        }

        public AbstractResourceNode GetResourceRoot()
        {
            return rootNode;
        }

        public WWWRequestPool RequestPool
        {
            get { return this.requestPool; }
        }

        /// <summary>
        /// Asynchronously load a resource of the given type from the resource tree
        /// based on the string name.
        /// </summary>
        /// <returns>The resource.</returns>
        /// <param name="id">Resource Id consisting of a sandbox and a resource name.</param>
        /// <param name="successCallback">The function to be called upon successful completion of the resource request.</param>
        /// <param name="errorCallback">Optional error function, called when resource request fails.</param>
        public void LoadResource<TType>(ResourceId id, ResourceReady<TType> successCallback, ResourceError errorCallback = null) where TType : UnityEngine.Object
        {
            // Requires SetResourceRoot first. Without it the error callback runs synchronously, or
            // the request is dropped when no callback is given.
            if (rootNode != null)
            {
                IEnumerator routine = rootNode.GetResource<TType>(id, successCallback, errorCallback);
                // A null routine means the node needs no coroutine to run.
                if (routine != null)
                {
                    // The coroutine belongs to this component, so deactivating or destroying its
                    // GameObject stops loads in flight.
                    StartCoroutine(routine);
                }
            }
            else if (errorCallback != null)
            {
                errorCallback(id, "Resources not setup.", false, null);
            }
        }
    }

}
