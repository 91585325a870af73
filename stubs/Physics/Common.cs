// Stands in for the Farseer Physics library (namespaces FarseerPhysics, .Common,
// .Common.Decomposition and .Factories); it is not that library.
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics
{
    public static class Settings
    {
        public static int VelocityIterations = 8;
        public static int PositionIterations = 3;
    }
}

namespace FarseerPhysics.Common
{
    public struct Transform
    {
    }

    public class Vertices : List<Vector2>
    {
        public void Scale(ref Vector2 value)
        {
            for (int i = 0; i < Count; i++) this[i] *= value;
        }

        public void Translate(ref Vector2 value)
        {
            for (int i = 0; i < Count; i++) this[i] += value;
        }
    }

    public static class PolygonTools
    {
        /// <summary>A rectangle from its half width and half height, centred on the origin.</summary>
        public static Vertices CreateRectangle(float hx, float hy)
        {
            return CreateRectangle(hx, hy, Vector2.Zero, 0);
        }

        /// <summary>A rectangle from its half extents around a centre; the game only passes angle 0.</summary>
        public static Vertices CreateRectangle(float hx, float hy, Vector2 center, float angle)
        {
            return new Vertices
                       {
                           center + new Vector2(-hx, -hy), center + new Vector2(hx, -hy),
                           center + new Vector2(hx, hy), center + new Vector2(-hx, hy)
                       };
        }

        /// <summary>The outline of the opaque pixels of a texture, as the box around them, in pixels.</summary>
        public static Vertices CreatePolygon(uint[] data, int width, int height, bool holeDetection)
        {
            int minX = width, minY = height, maxX = -1, maxY = -1;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if ((data[y * width + x] >> 24) != 0)
                    {
                        minX = System.Math.Min(minX, x); maxX = System.Math.Max(maxX, x + 1);
                        minY = System.Math.Min(minY, y); maxY = System.Math.Max(maxY, y + 1);
                    }
            if (maxX < 0) return new Vertices();
            return new Vertices { new Vector2(minX, minY), new Vector2(maxX, minY), new Vector2(maxX, maxY), new Vector2(minX, maxY) };
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    public static class EarclipDecomposer
    {
        /// <summary>The outlines here are boxes, which are already convex: one piece.</summary>
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            return new List<Vertices> { vertices };
        }
    }
}

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateBody(World world, Vector2 position, object userData)
        {
            return new Body(world) { Position = position, UserData = userData };
        }
    }

    public static class FixtureFactory
    {
        /// <summary>A new body at the origin with one fixture per polygon.</summary>
        public static List<Fixture> CreateCompoundPolygon(World world, List<Vertices> list, float density)
        {
            return CreateCompoundPolygon(world, list, density, null);
        }

        public static List<Fixture> CreateCompoundPolygon(World world, List<Vertices> list, float density, object userData)
        {
            var body = new Body(world);
            var fixtures = new List<Fixture>();
            foreach (Vertices vertices in list)
                fixtures.Add(body.CreateFixture(new PolygonShape(vertices, density), userData));
            return fixtures;
        }

        /// <summary>A new body at the origin with a width by height rectangle.</summary>
        public static Fixture CreateRectangle(World world, float width, float height, float density, object userData)
        {
            return CreateRectangle(width, height, density, Vector2.Zero, new Body(world), userData);
        }

        public static Fixture CreateRectangle(float width, float height, float density, Vector2 offset, Body body, object userData)
        {
            Vertices box = PolygonTools.CreateRectangle(width / 2, height / 2, offset, 0);
            return body.CreateFixture(new PolygonShape(box, density), userData);
        }
    }
}
