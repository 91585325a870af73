// Stands in for the Farseer Physics library (FarseerPhysics.DebugView and
// FarseerPhysics.DebugViews.DebugViewXNA); it is not that library. It draws every fixture of the
// world as an outline.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FarseerPhysics
{
    public abstract class DebugView
    {
        protected DebugView(World world)
        {
            World = world;
        }

        protected World World { get; private set; }

        public abstract void DrawPolygon(Vector2[] vertices, int count, float red, float blue, float green);
        public abstract void DrawSolidPolygon(Vector2[] vertices, int count, float red, float blue, float green);
        public abstract void DrawCircle(Vector2 center, float radius, float red, float blue, float green);
        public abstract void DrawSolidCircle(Vector2 center, float radius, Vector2 axis, float red, float blue, float green);
        public abstract void DrawSegment(Vector2 start, Vector2 end, float red, float blue, float green);
        public abstract void DrawTransform(ref Transform transform);
    }
}

namespace FarseerPhysics.DebugViews
{
    public class DebugViewXNA : DebugView
    {
        private const int CircleSegments = 16;
        private readonly List<VertexPositionColor> _lines = new List<VertexPositionColor>();
        private GraphicsDevice _device;
        private BasicEffect _effect;

        public DebugViewXNA(World world) : base(world)
        {
        }

        public void LoadContent(GraphicsDevice device, ContentManager content)
        {
            _device = device;
            _effect = new BasicEffect(device) { VertexColorEnabled = true };
        }

        /// <summary>Outlines every fixture: sensors yellow, static fixtures green, dynamic ones red.</summary>
        public void RenderDebugData(ref Matrix projection, ref Matrix view)
        {
            // Draws every fixture with colours fixed here, whereas Farseer's DebugViewXNA picks
            // what to draw by its flags and colours bodies by their state.
            foreach (Body body in World.BodyList)
                foreach (Fixture fixture in body.FixtureList)
                {
                    float red = fixture.IsSensor || body.BodyType == BodyType.Dynamic ? 1 : 0.3f;
                    float green = fixture.IsSensor || body.BodyType != BodyType.Dynamic ? 1 : 0.3f;
                    var circle = fixture.Shape as CircleShape;
                    if (circle != null)
                    {
                        DrawCircle(body.Position + circle.Position, circle.Radius, red, 0.3f, green);
                        continue;
                    }
                    Vertices vertices = ((PolygonShape)fixture.Shape).Vertices;
                    var points = new Vector2[vertices.Count];
                    for (int i = 0; i < points.Length; i++) points[i] = body.Position + vertices[i];
                    DrawPolygon(points, points.Length, red, 0.3f, green);
                }

            if (_lines.Count == 0) return;
            _effect.Projection = projection;
            _effect.View = view;
            _effect.World = Matrix.Identity;
            foreach (EffectPass pass in _effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                _device.DrawUserPrimitives(PrimitiveType.LineList, _lines.ToArray(), 0, _lines.Count / 2);
            }
            _lines.Clear();
        }

        public override void DrawPolygon(Vector2[] vertices, int count, float red, float blue, float green)
        {
            for (int i = 0; i < count; i++)
                DrawSegment(vertices[i], vertices[(i + 1) % count], red, blue, green);
        }

        /// <summary>
        /// Draws only the outline, whereas Farseer fills the polygon.
        /// </summary>
        public override void DrawSolidPolygon(Vector2[] vertices, int count, float red, float blue, float green)
        {
            DrawPolygon(vertices, count, red, blue, green);
        }

        public override void DrawCircle(Vector2 center, float radius, float red, float blue, float green)
        {
            for (int i = 0; i < CircleSegments; i++)
            {
                double a1 = 2 * Math.PI * i / CircleSegments, a2 = 2 * Math.PI * (i + 1) / CircleSegments;
                DrawSegment(center + radius * new Vector2((float)Math.Cos(a1), (float)Math.Sin(a1)),
                            center + radius * new Vector2((float)Math.Cos(a2), (float)Math.Sin(a2)), red, blue, green);
            }
        }

        public override void DrawSolidCircle(Vector2 center, float radius, Vector2 axis, float red, float blue, float green)
        {
            DrawCircle(center, radius, red, blue, green);
            DrawSegment(center, center + radius * axis, red, blue, green);
        }

        public override void DrawSegment(Vector2 start, Vector2 end, float red, float blue, float green)
        {
            var color = new Color(red, green, blue);
            _lines.Add(new VertexPositionColor(new Vector3(start, 0), color));
            _lines.Add(new VertexPositionColor(new Vector3(end, 0), color));
        }

        /// <summary>
        /// Draws nothing, whereas Farseer draws the transform's axes.
        /// </summary>
        public override void DrawTransform(ref Transform transform)
        {
        }
    }
}
