/*
 * Runs the player while on a surface. Each Update applies movement controls at full strength and
 * adds score. It then either jumps or, if the player is no longer near ground, switches to
 * AirborneState. Entering the state turns gravity back on and records the entry velocity.
 */
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerStates {
    public class GroundedState : PlayerState {
      public static readonly Vector2 JumpVector = new Vector2(0.7f, 20f);

      public Vector2 EntryVelocity { get; private set; }


      public GroundedState(Player player) : base(player) {
      }


      public override void Update(float deltaT, InputState inputState) {
        Player.ApplyMovementControls(inputState, 1f);

        UpdateScore(deltaT);

        // The jump is checked before the ground test, and the return keeps a second transition
        // from happening in the same frame.
        if (inputState.Jump) {
          Jump();
          return;
        }

        // see if the player ran off the edge of a table
        if (!Player.IsNearGround()) {
          Player.TransitionToState(new AirborneState(Player, AirborneStateSource.Jump));
        }

      }

      private void Jump() {
        Vector2 jumpVector = JumpVector;
        // The jump vector is mirrored to the facing direction, so a player facing -1 gets an
        // impulse of (-0.7, 20).
        jumpVector.X *= Player.Direction;
        Player.Body.ApplyLinearImpulse(jumpVector);
        // After the impulse, horizontal velocity is scaled by JumpVector.X, not replaced. For
        // example, an X speed of 10 becomes 7, while Y is kept.
        Player.Body.LinearVelocity = new Vector2(JumpVector.X * Player.Body.LinearVelocity.X, Player.Body.LinearVelocity.Y);
        Player.TransitionToState(new AirborneState(Player, AirborneStateSource.Jump));
      }

      private void UpdateScore(float deltaT) {
        // update score
        if (Player.Position.X > Player.FarthestDistance) {
          // Score grows only while the player is beyond FarthestDistance. At 5 units/s and a
          // deltaT of 1/60, the amount is (int)8.33, which is 8.
          Player.AddScore((int)(Player.Body.LinearVelocity.X * 100 * deltaT));
        }
      }

      public override bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal) {
        return base.OnCollide(playerFixture, otherFixture, normal);
      }

      public override void EnterState() {
        base.EnterState();

        Player.Body.IgnoreGravity = false;

        EntryVelocity = Player.Velocity;
      }
    }
}
