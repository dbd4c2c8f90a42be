using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the clips from which one is picked at random each time.
/// </summary>
public class AudioClipMap : MonoBehaviour {
    //the possible audio clips to play for this Map
    public List<AudioClip> clipList = new List<AudioClip>();

    /// <summary>
    /// A single generator shared by every map instance.
    /// </summary>
    static System.Random _rnd = new System.Random();
    /// <summary>
    /// Returns null for an empty list; otherwise each index from 0 to Count-1 is equally likely.
    /// </summary>
    public AudioClip GetRandomClip() {
        if (clipList.Count == 0) {
            return null;
        }

        var index = _rnd.Next(clipList.Count);
        return clipList[index];
    }
}
