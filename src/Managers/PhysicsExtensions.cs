/*
 * Converts between physics units and screen pixels through one shared scale, tests flag enums for
 * shared bits, and builds capsule bodies from Farseer fixtures; SetRatio changes the scale for
 * every later conversion.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;

namespace ChalkboardParkour.Managers
{
    public static class PhysicsExtensions
    {
        static float _ratio = 100.0f;
        public static bool HasFlag<T>(this T sourceEnum, T flags) where T : struct, IComparable, IFormattable, IConvertible
        {
            // ANDs the two as ints, so the result is true when any bit is shared, not only when
            // every bit of flags is set.
            return (Convert.ToInt32(sourceEnum) & Convert.ToInt32(flags)) != 0;
        }
        public static void SetRatio(float ratio) { _ratio = ratio; }
        /// <summary>
        /// At the default ratio of 100, physics (2, 1.5) becomes screen (200, 150); ToPhysics
        /// divides by the same ratio.
        /// </summary>
        public static Vector2 ToScreen(this Vector2 physics)
        {
            // USE THIS WHEN DESIGNING
            return _ratio * physics;
        }
        public static Vector2 ToPhysics(this Vector2 screen)
        {
            return screen / _ratio;
        }

        // Loads a capsule extending along the y-axis
        public static List<Fixture> CreateCapsule(World world, float height, float endRadius, float density, object data)
        {
            // Rectangle between the two circles
            Vertices rectangle = PolygonTools.CreateRectangle(endRadius * 0.95f, height / 2.0f);

            // Add rectangle
            List<Vertices> verticesList = new List<Vertices>();
            // CreateRectangle takes half extents, so the box is 1.9 × endRadius wide and height
            // tall; with the end circles centred at ±height/2, the capsule is height + 2 ×
            // endRadius long.
            verticesList.Add(rectangle);
            List<Fixture> f = FarseerPhysics.Factories.FixtureFactory.CreateCompoundPolygon(world, verticesList, density, data);

            // Top circle
            CircleShape topCircle = new CircleShape(endRadius, density);
            topCircle.Position = new Vector2(0, height / 2);
            // The circles are attached to the polygon's body, so all the fixtures move as one.
            f.Add(f [ 0 ].Body.CreateFixture(topCircle, null));

            // Bottom circle
            CircleShape bottomCircle = new CircleShape(endRadius, density);
            bottomCircle.Position = new Vector2(0, - (height / 2));
            f.Add(f [ 0 ].Body.CreateFixture(bottomCircle, null));

            return f;
        }  
    }
}
