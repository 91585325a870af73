/*
 * Moves the player in a straight line from the current position to a mount point over 0.66 s, with
 * gravity off and velocity zeroed, and then hands over to GroundedState. The constructor fixes the
 * start, the target and the delta, so later movement of the player does not change the path.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerStates {
    public class MountingState : TimedPlayerState {
      private MountPoint _mountPoint;
      private Vector2 _playerStartPosition;
      private Vector2 _playerPositionDelta;
      private Vector2 _finalPosition;

      public MountingState(Player p, MountPoint m) : base(p) {
        _mountPoint = m;
        // The target is offset by half the player size. If the mount point is not left-facing, it
        // shifts back by a full width. For a size of (1,2) at mount (10,5), that gives (10.5,6) or
        // (9.5,6).
        _finalPosition = m.Position + Player.Size / 2;
        if (!m.LeftFacing) {
          _finalPosition -= Player.Size * Vector2.UnitX;
        }
        _playerStartPosition = p.Position;
        _playerPositionDelta = _finalPosition - _playerStartPosition;
      }

      protected override float TotalTime { get { return 0.66f; } }

      public override void EnterState() {
        Player.Body.IgnoreGravity = true;
        Player.Body.LinearVelocity = Vector2.Zero;

        // set the player facing the right way
        Player.Direction = _mountPoint.LeftFacing ? 1 : -1;
      }

      public override void ExitState() {
        // Snapping to _finalPosition on exit means the last interpolated step does not decide
        // where the player ends up.
        Player.Body.Position = _finalPosition;

        Player.Body.LinearVelocity = Vector2.Zero;
      }

      public override bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal) {
        // Reports false for every contact while mounting, unlike GroundedState, which defers to
        // the base.
        return false;
      }

      public override void Step(float deltaT, InputState inputState) {

        // Linear interpolation: at NormalizedElapsedTime 0.5, the body sits halfway along
        // _playerPositionDelta.
        Player.Body.Position = _playerStartPosition + NormalizedElapsedTime * _playerPositionDelta;

        if (NormalizedElapsedTime >= 1) {
          Player.TransitionToState(new GroundedState(Player));
        }
      }
    }
}
