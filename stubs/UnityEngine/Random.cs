// Stand-in for the game engine's Random: a seedable generator; the seed starts at 0 so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static int _seed;
        private static System.Random _random = new System.Random(0);

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _random = new System.Random(value);
            }
        }

        /// <summary>In [0, 1], both ends included.</summary>
        public static float value => (float)(_random.Next(0, 16777217) / 16777216.0);

        /// <summary>min included, max excluded (max when min >= max).</summary>
        public static int Range(int min, int max) => min >= max ? min : _random.Next(min, max);
    }
}
