using UnityEngine;

/// <summary>
/// Destroys the object as soon as its AudioSource is not playing. The clip must therefore already
/// be playing by the first Update, or the object is removed at once.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundAutoCleanup : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		if (!audio.isPlaying)
        {
            Destroy(this.gameObject);
        }
	}
}
