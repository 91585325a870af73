/*
 * Holds a Farseer body that subclasses assign; Velocity reads that body's linear velocity, so Body
 * must be set first.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors
{
    public class PhysicsObject
    {
        public Body Body { get; protected set; } 
        public Vector2 Velocity { get { return Body.LinearVelocity; } }
    }
}
