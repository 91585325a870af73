/*
 * Identifies how the player became airborne: a jump, a dyno, a fall, or a jump away from hanging
 * or climbing.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace ChalkboardParkour.Actors.PlayerStates
{
    public enum AirborneStateSource
    {
        Jump,
        Dyno,
        Fall,
        HangingJump,
        ClimbingJump
    }
}
