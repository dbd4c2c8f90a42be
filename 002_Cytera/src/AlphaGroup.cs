/*
 * Copies the public alpha value into the colour alpha of every UIWidget under this object,
 * inactive ones included, only on frames where it changed.
 */
using UnityEngine;

public class AlphaGroup : MonoBehaviour {
	
	public float alpha = 1f;
	
	private float _oldAlpha = 1f;
	
	public void Update() {
		if (alpha != _oldAlpha) {
			_oldAlpha = alpha;
			SetAlphaRecursive();
		}
	}
	
	private void SetAlphaRecursive() {
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			Color c = widget.color;
			c.a = this.alpha;
			widget.color = c;
		}		
	}
	
}
