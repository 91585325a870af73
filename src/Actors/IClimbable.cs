/*
 * Climbable objects expose only a position for the player to climb.
 */
using Microsoft.Xna.Framework;
using ChalkboardParkour.Framework;


namespace ChalkboardParkour.Actors
{
    public interface IClimbable
    {
        Vector2 Position { get; }
    }
}
