/*
 * Plays a sound when the player enters the airborne state while moving upward: a jump sound for
 * plain jumps, or a dyno sound at a random level for hanging, climbing and dyno takeoffs. Load
 * must run before Enter, because it creates both sounds.
 */
using System;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerSounds
{
	public class AirborneStateSoundManager : PlayerStateSoundManager
	{
		private Sound _jump;
		private Sound _dyno;
		private DateTime _lastPlayed;

		public AirborneStateSoundManager(Player player) : base(player)
		{
		}

		public override void Load()
		{
			_jump = SoundManager.Instance.CreateSound("Audio/Player/jump", 0.6f);
			_dyno = SoundManager.Instance.CreateSound("Audio/Player/dyno", 0.6f);
			_lastPlayed = DateTime.Now;
		}

		public override void Unload()
		{
		}

		public override void Enter(PlayerState playerState)
		{
			// Entries with a vertical velocity of 0.1 or less, such as dropping off an edge, play
			// nothing.
			if (PlayerCharacter.Velocity.Y > 0.1f)
			{
				PlaySoundForState(playerState as AirborneState);
				_lastPlayed = DateTime.Now;
			}
		}

		private void PlaySoundForState(AirborneState airborneState)
		{
			// The `as` cast in Enter yields null for any other state type, which plays nothing.
			if (airborneState == null) 
			{
				return;
			}
			switch (airborneState.Source)
			{
			case AirborneStateSource.Jump:
				// Example: moving left at half of Player.MaxVelocity gives 0.5, the same as moving
				// right at that speed.
				var speedRatio = Math.Abs (PlayerCharacter.Velocity.X) / Player.MaxVelocity;
				SoundManager.Instance.PlayNewInstance(_jump, speedRatio);
				break;
			case AirborneStateSource.HangingJump:
			case AirborneStateSource.ClimbingJump:
			case AirborneStateSource.Dyno:
				var volume = MathUtils.RandomBetween(0.2f, 1);
				SoundManager.Instance.PlayNewInstance(_dyno, volume);
				break;
			}
		}

		public override void Exit()
		{
		}

		public override void Update(float dt)
		{
		}
	}
}
