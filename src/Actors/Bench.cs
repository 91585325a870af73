/*
 * Places a static, frictionless bench obstacle with a fixed 2.4 by 1.2 size at the position given
 * to the constructor, and lets its fixtures collide with every category.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors
{
    class Bench : Actor
    {
        Vector2 _initialPosition;
        public Bench(Vector2 position)
        {
            _initialPosition = position;
        }

        protected override string SpriteName { get { return "Game/bench"; } }
        public override Vector2 Size { get { return new Vector2(2.4f, 1.2f); } }

        public override void Create()
        {
            base.Create();
            CreateDecomposedFixtures(1);

            Body.BodyType = BodyType.Static;
            Body.Position = _initialPosition;
            foreach (var f in Body.FixtureList) {
                f.CollisionFilter.CollisionCategories = Category.All;
                f.CollisionFilter.CollidesWith = Category.All;
                // Zero friction on every fixture, so contact with the bench does not slow a moving
                // body.
                f.Friction = 0;
            }
        }
    }
}
