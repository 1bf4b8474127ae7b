// Stand-in for UnityEngine's Random (plain .NET replacement; Unity is not on this machine).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's global random number generator, backed by one System.Random. It starts from seed 0,
    /// so runs repeat unless InitState is given another seed.
    /// </summary>
    public static partial class Random
    {
        private static System.Random s_Generator = new System.Random(0);

        /// <summary>Restarts the sequence from seed.</summary>
        public static void InitState(int seed)
        {
            s_Generator = new System.Random(seed);
        }

        /// <summary>Random float in 0..1, both ends included.</summary>
        public static float value
        {
            get { return (float)(s_Generator.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>Random float between minInclusive and maxInclusive, both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return t * maxInclusive + (1F - t) * minInclusive;
        }

        /// <summary>
        /// Random int from minInclusive up to but not including maxExclusive; minInclusive when they
        /// are equal. When max is below min, the result lies in (max, min].
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return s_Generator.Next(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive)
            {
                long dif = (long)minInclusive - maxExclusive;
                return (int)(minInclusive - s_Generator.NextInt64(dif));
            }
            return minInclusive;
        }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) { return Range(min, max); }

        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) { return Range(min, max); }

        /// <summary>Random point inside or on a circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2.0f * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        /// <summary>Random point on the surface of a sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = value * 2.0f * Mathf.PI;
                float r = (float)Math.Sqrt(Math.Max(0f, 1.0f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        /// <summary>Random point inside or on a sphere of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v = onUnitSphere;
                return v * (float)Math.Pow(value, 1.0 / 3.0);
            }
        }
    }
}
