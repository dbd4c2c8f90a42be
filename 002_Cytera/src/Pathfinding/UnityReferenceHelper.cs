using UnityEngine;

namespace Pathfinding {
	/** Helper for other scripts to be able to reference Unity components.
	 * Since pathfinding references are weak references, it is difficult for scripts to really reference
	 * components in the scene. This is a helper which stores a unique ID which other scripts can then
	 * lookup to find the correct instance at runtime. */
	[ExecuteInEditMode]
	public class UnityReferenceHelper : MonoBehaviour {
		[HideInInspector]
		[SerializeField]
		string guid;
		
		public string GetGUID () {
			return guid;
		}

		/// <summary>
		/// Awake calls Reset so a loaded helper with an empty guid gets one, and one whose guid
		/// matches another instance's gets a fresh one.
		/// </summary>
		public void Awake () {
			Reset();
		}
		
		//This method is called whenever a new script is attached, sadly not when game objects are duplicated
		public void Reset () {
			if (guid == null || guid == string.Empty) {
				guid = Pathfinding.Util.Guid.NewGuid().ToString();
				Debug.Log ("Created new GUID - "+guid);
			} else {
				//Make sure the GUID is unique, since we do not want do deal with two instances having the same GUID
				foreach (UnityReferenceHelper other in FindObjectsOfType(typeof(UnityReferenceHelper)) as UnityReferenceHelper[]) {
					// Only this instance is renamed, on the first clash found; the other instance
					// keeps its guid.
					if (other != this && guid == other.guid) {
						guid = Pathfinding.Util.Guid.NewGuid().ToString();
						Debug.Log ("Created new GUID - "+guid);
						return;
					}
				}
			}
		}
	}
}
