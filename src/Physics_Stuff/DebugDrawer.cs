/*
 * A DebugView that draws nothing. It passes null to the base constructor, and each drawing method
 * it overrides has an empty body, so calls made through it produce no output.
 */
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Physics_Stuff {
    internal class DebugDrawer : DebugView {
        /// <summary>
        /// No object is passed to the base, so this view is built without one.
        /// </summary>
        public DebugDrawer() : base(null) {
            
        }

        #region DebugView Members

        public override void DrawCircle(Vector2 center, float radius, float red, float blue, float green) {
        }

        public override void DrawPolygon(Vector2[] vertices, int count, float red, float blue, float green) {
        }

        public override void DrawSegment(Vector2 start, Vector2 end, float red, float blue, float green) {
        }

        public override void DrawSolidCircle(Vector2 center, float radius, Vector2 axis, float red, float blue, float green) {
        }

        public override void DrawSolidPolygon(Vector2[] vertices, int count, float red, float blue, float green) {
        }

        /// <summary>
        /// The transform is taken by reference but neither read nor changed.
        /// </summary>
        public override void DrawTransform(ref Transform transform) {
        }

        #endregion
    }
}
