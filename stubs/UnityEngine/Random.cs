// Stands in for UnityEngine.Random: a seedable random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int currentSeed = Environment.TickCount;
        static System.Random source = new System.Random(currentSeed);

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
            source = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)source.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
