/*
 * Holds a label reference for other code; it has no behavior.
 */
using UnityEngine;

public class NextIndicator: MonoBehaviour {
		public UILabel label;
}
