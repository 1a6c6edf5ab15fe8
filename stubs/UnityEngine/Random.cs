// Stand-in for UnityEngine.Random (Unity engine, absent here): a seedable generator (Random.InitState); it starts,
// and restarts on PlayerLoop.Reset, from seed 0, so runs are deterministic.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }
}
