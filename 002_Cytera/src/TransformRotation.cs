/*
 * Spins each transform in _Transforms about its z axis. Each frame it turns by the time since the
 * last frame times the matching entry of _Speeds, in degrees per second; the two lists are paired
 * by index.
 */
using UnityEngine;
using System.Collections.Generic;


public class TransformRotation : MonoBehaviour 
{
    public List<float> _Speeds = null;
    public List<Transform> _Transforms = null;

    private float _Timestamp = -1.0f;

    void OnEnable()
    {
        _Timestamp = Time.time;
    }

    void LateUpdate()
    {
        for (int i = 0; i < _Transforms.Count; i++)
        {
            Vector3 newRot = _Transforms[i].eulerAngles;
            newRot.z += (Time.time - _Timestamp) * _Speeds[i];

            _Transforms[i].eulerAngles = newRot;
        }

        _Timestamp = Time.time;
    }
}
