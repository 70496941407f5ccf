// Engine stand-in: random numbers from one seeded generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int currentSeed = Environment.TickCount;
        private static System.Random generator = new System.Random(currentSeed);

        // Setting the seed starts the sequence again; the host sets it from --seed.
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        // min is included, max is not (unless they are equal, then min is returned).
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return generator.Next(min, max);
            }
            return max + 1 + generator.Next(min - max);
        }

        // Both ends are included.
        public static float Range(float min, float max)
        {
            float t = (float)(generator.Next() / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }

        // A point inside the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
