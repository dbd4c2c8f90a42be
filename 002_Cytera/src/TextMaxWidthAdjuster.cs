/*
 * Each frame after updates, sets the sibling UILabel's width to the matched widget's x scale times
 * ratio, writing only when that product changes.
 */
using UnityEngine;

public class TextMaxWidthAdjuster : MonoBehaviour {
    public UIWidget matchTo;

    UILabel label;
    float lastWidth = -1;

    public float ratio = 1f;

    void Awake() {
        label = GetComponent<UILabel>();
    }

    void LateUpdate() {
        var w = matchTo.cachedTransform.localScale.x * ratio;
        if (lastWidth != w) {
            // The cast truncates toward zero, so 120 × 1.26 = 151.2 gives a width of 151.
            label.width = (int)w;
            lastWidth = w;
        }
    }

}
