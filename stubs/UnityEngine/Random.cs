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

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = source.NextDouble() * Math.PI * 2;
                double r = Math.Sqrt(source.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = source.NextDouble() * 2 - 1;
                double angle = source.NextDouble() * Math.PI * 2;
                double r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(source.NextDouble(), 1.0 / 3.0); }
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
