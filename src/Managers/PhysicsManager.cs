/*
 * Owns the physics World. Initialize creates it with downward gravity, stores the level size,
 * walls that area in and raises Farseer's global solver iterations. RayCastForClosest finds the
 * nearest fixture a caller accepts along a segment.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;

namespace ChalkboardParkour.Managers
{
    class PhysicsManager : Singleton<PhysicsManager>
    {
        public World World { get; private set; }
        public Vector2 WorldSize { get; private set; }
        
        public void Initialize(Vector2 size)
        {
            World = new World(new Vector2(0, -19.8f));
            WorldSize = size;
            CreateBorder();

            // scaled to units of the level
            FarseerPhysics.Settings.VelocityIterations = 20;
            FarseerPhysics.Settings.PositionIterations = 20;
        }

        public void CreateBorder()
        {
            // Create empty body to anchor the shape
            Body border = new Body(World);

            List<Vertices> vertices = new List<Vertices>(4);
            // Half extents again: each bar is 2 units thick with its inner face on the area's
            // edge, so in a 100 by 10 world the top bar spans y 10 to 12.
            vertices.Add(PolygonTools.CreateRectangle(WorldSize.X * 2, 1, new Vector2(WorldSize.X / 2, WorldSize.Y + 1), 0));
            vertices.Add(PolygonTools.CreateRectangle(1, WorldSize.Y * 2, new Vector2(-1, WorldSize.Y / 2), 0));
            vertices.Add(PolygonTools.CreateRectangle(WorldSize.X * 2, 1, new Vector2(WorldSize.X / 2, -1), 0));
            vertices.Add(PolygonTools.CreateRectangle(1, WorldSize.Y * 2, new Vector2(WorldSize.X + 1, WorldSize.Y / 2), 0));

            List<Fixture> borderFixtures = FarseerPhysics.Factories.FixtureFactory.CreateCompoundPolygon(World, vertices, 1.0f);
            foreach (Fixture f in borderFixtures)
            {
                f.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Ground;
                // Only fixtures in the Player category collide with the walls.
                f.CollisionFilter.CollidesWith = ChalkboardParkourCategory.Player;
                f.UserData = this;
            }

            
        }

        public Fixture RayCastForClosest(Vector2 raycastStart, Vector2 endOffset, Predicate<Fixture> isMatch)
        {
            Vector2 raycastEnd = raycastStart + endOffset;
            Fixture returnValue = null;

            World.RayCast((f, pt, n, fr) =>
                {
                    if (isMatch(f))
                    {
                        returnValue = f;
                        // Returning the fraction clips the ray at this hit, so later reports are
                        // nearer and the last match kept is the closest; -1 makes the ray ignore a
                        // rejected fixture.
                        return fr;
                    }

                    return -1;
                }, raycastStart, raycastEnd);

            return returnValue;
        }
    }
}
