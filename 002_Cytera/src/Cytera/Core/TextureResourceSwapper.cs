/*
 * A component that is set up through its chained With methods before Unity calls Start, then asks
 * the resource service for a texture and passes the result to the caller's callback. After either
 * the success callback or the error callback runs, the component destroys itself.
 */
using UnityEngine;

using Cytera.Core;

namespace Cytera.Core
{
	public class TextureResourceSwapper : MonoBehaviour
	{
		protected TextureResourceId resourceId;
		protected ResourceReady<Texture2D> success;
		protected ResourceError error;

		private void Start()
		{
			if(resourceId != null)
			{
				TextureResourceSwapper me = this;
				// If no resource id was set or the lookup gives null, nothing loads and the
				// component stays attached.
				IResourceService svc = ServiceLocator.GetService<IResourceService>(false);
				if(svc != null)
				{
					svc.LoadResource<Texture2D>(resourceId, delegate(ResourceId id, Texture2D rsrc)
													        {
																if(success != null)
																	success(id, rsrc);
																if(me != null)
																	Destroy(me);
															},
															delegate(ResourceId id, string errorMSG, bool timedOut, System.Exception ex)
															{
																if(error != null)
																	error( id, errorMSG, timedOut, ex );
																if(me != null)
																	Destroy(me);
															});
				}																				 
			}
		}
									   
		public TextureResourceSwapper WithResourceId(TextureResourceId id)
		{
			resourceId = id;
			return this;
		}

		public TextureResourceSwapper WithSuccessHandler(ResourceReady<Texture2D> callback)
		{
			success = callback;
			return this;
		}

		public TextureResourceSwapper WithErrorHandler(ResourceError callback)
		{
			error = callback;
			return this;
		}
	}
}
