// Stand-in for the Unity engine (UnityEngine): Random, the engine's random numbers (int Range excludes max, float Range includes it)
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
    }
}
