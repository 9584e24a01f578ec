// Stand-in for the Unity engine: Random (Range with Unity's bounds, a settable seed)
namespace UnityEngine
{
    public static class Random
    {
        private static int currentSeed;
        private static System.Random rng;

        static Random()
        {
            Reset();
        }

        // A fresh process draws its seed from the clock, as Unity does; tests set seed.
        internal static void Reset()
        {
            seed = System.Environment.TickCount;
        }

        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                rng = new System.Random(value);
            }
        }

        // 0 to 1, both inclusive.
        public static float value
        {
            get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
        }

        // min and max inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive; min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
        }
    }
}
