/*
 * Plain settings component: tilt flag, bounds, grab radius, maximum path angle and weight.
 */
using UnityEngine;

public class PointOfInterest : MonoBehaviour
{
    public bool preventTilt = false;
    public Bounds bounds = new Bounds();
    public float eyeGrabRadius = 5f;

    public float maxPathAngle = 45.0f;
    public float weight = 1.0f;
}
