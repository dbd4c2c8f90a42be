// Stand-in for the game engine's particles (ParticleSystem, ParticleEmitter, ParticleAnimator): switches and settings only; no particle is ever emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _playing = true;

        public bool enableEmission { get; set; } = true;

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>No particle outlives its emission here: alive while playing and emitting.</summary>
        public bool IsAlive() => _playing && enableEmission;
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;

        public int particleCount => 0;
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation { get; set; } = { Color.white, Color.white, Color.white, Color.white, Color.white };
    }
}
