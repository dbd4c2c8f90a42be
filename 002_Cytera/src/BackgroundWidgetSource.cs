/*
 * Holds the border and background sprites that `BackgroundWidgetAdapter` resizes and tints.
 */
using UnityEngine;

public class BackgroundWidgetSource : MonoBehaviour {

    public UISprite Border;
    public UISprite Background;
}
