/*
 * Controls the player in the air: reduced steering, at most one vault per airborne phase, landing
 * into GroundedState and grabbing mount points into HangingState. Mount points given to the
 * constructor are skipped on collision. On entry a takeoff X is recorded only when the player is
 * within 1 of FarthestDistance. On exit, forward distance from that X is scored at 150 points per
 * unit.
 */
using System;
using System.Collections.Generic;
using ChalkboardParkour.Managers;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors.PlayerStates
{
	public class AirborneState : PlayerState
	{
		private const float WallJumpRayLength = 1.0f;
		private const float VaultRayLength = 5.0f;

		private float? _takeoffPosition;
		private List<MountPoint> _ignoredMountPoints = new List<MountPoint>();
		private bool _hasVaulted = false;

		private Vector2 VaultImpulse
		{
			get { return new Vector2(Player.Direction, 10); }
		}

		public AirborneState(Player player, AirborneStateSource source, params MountPoint[] ignoredMountPoints) : this(player, source)
		{
			_ignoredMountPoints.AddRange(ignoredMountPoints);
		}

		public AirborneState(Player player, AirborneStateSource source)
			: base(player)
		{
			Source = source;
		}

		public AirborneStateSource Source
		{
			get;
			private set;
		}

		public override void Update(float deltaT, InputState inputState)
		{
			Player.ApplyMovementControls(inputState, 0.3f);

			// Because of the else-if, the landing check is skipped on any frame where hands are
			// used before a vault, even if no target is found.
			if (!_hasVaulted && inputState.UseHands)
			{
				var potential = FindVaultTarget();
				if (potential is IVaultable)
				{
					PerformVault ();
					return;
				}
			}
			else if (Player.IsNearGround())
			{
				Player.TransitionToState(new GroundedState(Player));
			}
		}

		private void PerformVault()
		{
			// Downward velocity is zeroed and upward velocity kept, so the impulse lifts the
			// player even mid-fall.
			Player.Body.LinearVelocity = new Vector2(Player.Body.LinearVelocity.X, Math.Max(Player.Body.LinearVelocity.Y, 0));
			Player.Body.ApplyLinearImpulse(VaultImpulse);
			_hasVaulted = true;
		}

		private IMountableOrVaultable FindVaultTarget()
		{
			// For a player facing right, the end offset is (5, -2.5).
			var raycastDirectionVector = new Vector2(Player.Direction, -0.5f) * VaultRayLength;
			for (int i = 0; i < 3; i++)
			{
				// Rays start at the feet, half the player's height above, and the full height
				// above; the first height with a hit is used.
				var raycastStart = Player.FootPosition + Player.Size * Vector2.UnitY * i / 2;
				IMountableOrVaultable potential = RayCastToFindVaultTarget(raycastStart, raycastDirectionVector);
				if (potential != null)
				{
					return potential;
				}
			}
			return null;
		}

		IMountableOrVaultable RayCastToFindVaultTarget (Vector2 raycastStart, Vector2 endOffset) {
			Vector2 raycastEnd = raycastStart + endOffset;
			IMountableOrVaultable potential = null;
			// Returning -1 ignores a fixture (the player's own body or anything not mountable or
			// vaultable), while returning the fraction clips the ray to that hit.
			PhysicsManager.Instance.World.RayCast((f, pt, n, fr) =>
			{
				if (f.Body == Player.Body)
				{
					return -1.0f;
				}
				potential = f.UserData as IMountableOrVaultable;
				return potential != null ? fr : -1;
			}, raycastStart, raycastEnd);
			return potential;
		}

		public override bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal)
		{
			if (otherFixture.CollisionFilter.CollisionCategories.HasFlag(ChalkboardParkourCategory.MountPoint)
				&& !_ignoredMountPoints.Contains((MountPoint)otherFixture.UserData))
			{
				Player.TransitionToState(new HangingState(Player, (MountPoint)otherFixture.UserData));
				return false;
			}
			else if (_hasVaulted && Player.Velocity.Y > 0)
			{
				Player.Body.LinearVelocity = new Vector2(Player.Velocity.X, 0);
			}
			return base.OnCollide(playerFixture, otherFixture, normal);
		}

		public override void EnterState()
		{
			base.EnterState();
			Player.Body.IgnoreGravity = false;
			// Example: with FarthestDistance 20, a takeoff at X 19.2 is recorded, but one at 18.5
			// is not.
			if (Player.Position.X >= Player.FarthestDistance - 1)
			{
				_takeoffPosition = Player.Position.X;
			}
			else
			{
				_takeoffPosition = null;
			}
		}

		public override void ExitState()
		{
			base.ExitState();
			if (_takeoffPosition != null && Player.Position.X > _takeoffPosition.Value)
			{
				// Example: takeoff at 10 and exit at 12.5 gives 2.5 × 150 = 375 points, truncated
				// to int; backward movement earns nothing.
				Player.AddScore((int)((Player.Position.X - _takeoffPosition.Value) * 150));
			}
		}
	}
}
