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
            set
            {
                currentSeed = value;
                source = new System.Random(value);
            }
        }

        public static float value
        {
            get { return (float)source.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            // When max is below min this stub returns min, whereas Unity swaps the two bounds.
            return max <= min ? min : source.Next(min, max);
        }
    }
}
