// Stand-in for the game engine's AudioSource: nothing is heard; a clip "plays" for its length in game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _endTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        /// <summary>True from Play until the clip's length has passed (always while looping), until Stop.</summary>
        public bool isPlaying => _playing && clip != null && (loop || Time.time < _endTime);

        public void Play()
        {
            _playing = true;
            _endTime = Time.time + (clip == null ? 0f : clip.length);
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
