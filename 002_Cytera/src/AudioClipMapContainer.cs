/*
 * Component whose only field points at an AudioClipMap, which can be set in the Unity inspector.
 */
using UnityEngine;


public class AudioClipMapContainer : MonoBehaviour {

    public AudioClipMap clipMap;
}
