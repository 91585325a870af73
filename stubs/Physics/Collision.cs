// Stands in for the Farseer Physics library (namespaces FarseerPhysics.Collision, .Collision.Shapes
// and .Dynamics.Contacts); it is not that library. Every polygon the game makes is an axis-aligned
// rectangle, so a polygon is handled as the box around its vertices and a circle as its bounding square.
using System;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    public struct Manifold
    {
        /// <summary>The unit axis of least overlap when the contact began.</summary>
        public Vector2 LocalNormal;
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        public Collision.Manifold Manifold;

        internal Contact(Fixture fixtureA, Fixture fixtureB)
        {
            FixtureA = fixtureA;
            FixtureB = fixtureB;
        }

        internal Fixture FixtureA { get; private set; }
        internal Fixture FixtureB { get; private set; }
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public abstract class Shape
    {
        protected Shape(float density)
        {
            Density = density;
        }

        internal float Density { get; private set; }
        internal abstract float Area { get; }
        internal abstract Vector2 LocalMin { get; }
        internal abstract Vector2 LocalMax { get; }
    }

    public class PolygonShape : Shape
    {
        public PolygonShape(Vertices vertices, float density) : base(density)
        {
            Vertices = vertices;
        }

        internal Vertices Vertices { get; private set; }
        internal override float Area { get { Vector2 size = LocalMax - LocalMin; return size.X * size.Y; } }

        internal override Vector2 LocalMin
        {
            get
            {
                Vector2 min = Vertices[0];
                foreach (Vector2 v in Vertices) min = Vector2.Min(min, v);
                return min;
            }
        }

        internal override Vector2 LocalMax
        {
            get
            {
                Vector2 max = Vertices[0];
                foreach (Vector2 v in Vertices) max = Vector2.Max(max, v);
                return max;
            }
        }
    }

    public class CircleShape : Shape
    {
        public CircleShape(float radius, float density) : base(density)
        {
            Radius = radius;
        }

        internal float Radius { get; private set; }
        public Vector2 Position { get; set; }
        internal override float Area { get { return (float)Math.PI * Radius * Radius; } }
        internal override Vector2 LocalMin { get { return Position - new Vector2(Radius); } }
        internal override Vector2 LocalMax { get { return Position + new Vector2(Radius); } }
    }
}
