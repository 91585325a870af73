/*
 * Holds the player on a climbable object's X with gravity off, moving vertically at Dy times
 * MaxSpeed. It exits by touching a mount point, which leads to HangingState, or by jumping away
 * from the facing direction, which leads to AirborneState with a ClimbingJump source.
 */
using System;
using ChalkboardParkour.Managers;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors.PlayerStates
{
	public class ClimbingState : PlayerState
	{
		public const float MaxSpeed = 6.0f;
		private IClimbable AttachedTo { get; set; }

		public ClimbingState(Player player, IClimbable attachTo) : base(player)
		{
			AttachedTo = attachTo;
		}

		public override void EnterState()
		{
			Player.Body.LinearVelocity = new Vector2(1, Player.Body.LinearVelocity.Y);
			Player.Body.Position = new Vector2(AttachedTo.Position.X, Player.Body.Position.Y);
			Player.Body.IgnoreGravity = true;
			base.EnterState();
		}

		public override bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal)
		{
			var mp = otherFixture.UserData as MountPoint;
			if (mp != null)
			{
				Player.TransitionToState(new HangingState(Player, mp));
			}

			// Returns true only when the fixture's UserData is the PhysicsManager; every other
			// contact, mount points included, returns false.
			return otherFixture.UserData is PhysicsManager;
		}

		public override void Update(float deltaT, InputState inputState)
		{
			// Jumping off needs the stick pushed past 0.3 in a direction other than
			// Player.Direction, plus jump. Examples: Dx −1 gives velocity (−3, 8); Dx 1 gives (3,
			// 14).
			if (Math.Sign(inputState.Dx) != Player.Direction && Math.Abs (inputState.Dx) > 0.3f && inputState.Jump)
			{
				var xVelocity = inputState.Dx * 3f;
				var yVelocity = 11 + xVelocity;
				Player.Body.LinearVelocity = new Vector2(xVelocity, yVelocity);

				Player.TransitionToState(new AirborneState(Player, AirborneStateSource.ClimbingJump));
			}
			else
			{
				Player.Body.LinearVelocity = new Vector2(0, inputState.Dy * MaxSpeed);
			}
		}
	}
}
