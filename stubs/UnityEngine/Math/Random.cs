// Stand-in for Unity's Random: a seeded generator, so runs with the same seed repeat.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        private static int s_Seed;
        private static System.Random s_Generator = new System.Random(0);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Generator = new System.Random(value);
            }
        }

        // A float in [0, 1].
        public static float value
        {
            get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
        }

        // A float in [min, max].
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // An int in [min, max); min when the range is empty.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(s_Generator.NextDouble() * ((long)max - min)));
            }
            return (int)(min - (long)(s_Generator.NextDouble() * ((long)min - max)));
        }

        // A point inside the circle of radius 1, evenly spread.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Generator.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(s_Generator.NextDouble());
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }
}
