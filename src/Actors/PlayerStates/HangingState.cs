/*
 * Holds the player still at a mount point and turns input into the next state. EnterState keeps
 * the incoming velocity, stops the body, turns it toward the mount point, snaps it into place and
 * switches off gravity. Update checks the hands input first, then a jump away from the point, then
 * the stick pulled down. Each of these leads to either mounting or an airborne state.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerStates
{
    public class HangingState : PlayerState
    {
        MountPoint _mountPoint;

        public Vector2 EntryVelocity { get; private set; }


        public HangingState(Player player, MountPoint mountPoint) : 
            base(player)
        {
            _mountPoint = mountPoint;
        }


        public override void Update(float deltaT, InputState inputState)
        {
            if (inputState.UseHands)
            {
                // With a ledge above, hands start a mount. Otherwise they launch a straight-up
                // dyno at 11 units per second.
                if (_mountPoint.CanClimbUp)
                {
                    Player.TransitionToState(new MountingState(Player, _mountPoint));
                }
                else
                {
                    Player.Body.LinearVelocity = 
                        new Vector2(0, 11f);
                    
                    // Passing the current mount point to the airborne state stops it
                    // from re-grabbing the point it just left.
                    Player.TransitionToState(
                        new AirborneState(Player, 
                                        AirborneStateSource.Dyno,
                                        new MountPoint[] {_mountPoint}));
                }
            }
            else if (Math.Sign(inputState.Dx) != Player.Direction &&
                Math.Abs(inputState.Dx) > 0.3f &&
                inputState.Jump)
            {
                // Reached when the stick points away from the player's facing direction, is pushed
                // past 0.3, and jump is pressed. The x speed is three times the stick value.
                float xVelocity = inputState.Dx * 3f;
                float yVelocity = 11f;

                if (xVelocity > 0 && _mountPoint.LeftFacing ||
                    xVelocity < 0 && !_mountPoint.LeftFacing)
                {
                    xVelocity = 0;
                }
                else if (xVelocity < 0 && _mountPoint.LeftFacing ||
                    xVelocity > 0 && !_mountPoint.LeftFacing)
                {
                    // On a left-facing point, a stick value of -1 gives a launch of (-3, 8):
                    // sideways, with 3 less lift.
                    yVelocity -= 3;
                }


                Player.Body.LinearVelocity = new Vector2(xVelocity, yVelocity);

                Player.TransitionToState(
                    new AirborneState(Player, AirborneStateSource.HangingJump,
                        new MountPoint[] {_mountPoint}));
            }
            else if (inputState.Dy < -0.3f)
            {
                // Pulling the stick down lets go without setting a velocity, so the body leaves
                // with the zero velocity set on entry.
                Player.TransitionToState(new AirborneState(
                    Player, AirborneStateSource.HangingJump,
                    new MountPoint[] {_mountPoint}));
            }
        }


        public override bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal)
        {
            return false;
        }


        public override void EnterState()
        {
            base.EnterState();

            EntryVelocity = Player.Body.LinearVelocity;
            Player.Body.LinearVelocity = Vector2.Zero;
            Player.Direction = _mountPoint.LeftFacing ? 1 : -1;

            // Snap player's position to this mount point
            Vector2 offset = new Vector2(-Player.Direction * Player.Size.X / 2,
                                         -Player.Size.Y / 2);
            // The offset puts the body half its width behind the facing side and half its height
            // below the point. A 1 by 2 player facing right ends up 0.5 left of and 1 below the
            // mount point.
            Player.Body.Position = _mountPoint.Position + offset;
            // Gravity is switched off so the zeroed body stays in place while hanging.
            Player.Body.IgnoreGravity = true;
        }

        public override void ExitState()
        {
            base.ExitState();
        }
    }
}
