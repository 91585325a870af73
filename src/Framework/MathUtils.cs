/*
 * Shares one random generator seeded from clock ticks; RandomBetween scales [0, 1) to [min, max),
 * e.g. 0.5 between 2 and 6 gives 4.
 */
using System;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Framework
{
    public static class MathUtils
    {
        static Random _random = new Random((int)DateTime.Now.Ticks);
        public static Random Random { get { return _random; } }

        public static float RandomFloat() { return (float)_random.NextDouble(); }
        public static float RandomBetween(float min, float max) { return RandomFloat() * (max - min) + min; }
        public static float RandomUpTo(float max) { return RandomBetween(0, max); }
    }
}
