// Stand-in for the engine's Random (UnityEngine): ranges from one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Restarts the sequence from a seed, for repeatable runs.
        /// </summary>
        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// min inclusive, max exclusive; min when max is not above it.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? min + random.Next(max - min) : min;
        }

        /// <summary>
        /// Both ends inclusive.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>
        /// 0..1, both ends inclusive.
        /// </summary>
        public static float value
        {
            get { return (float)(random.Next(0x1000001) / (double)0x1000000); }
        }
    }
}
