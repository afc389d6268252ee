// Stand-in for UnityEngine.Random: a whole number from min up to max, max excluded, as in Unity.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random source = new System.Random();

        public static int Range(int min, int max)
        {
            return Random.source.Next(min, max);
        }
    }
}
