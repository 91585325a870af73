/*
 * Plays a looped climbing sound whose loudness follows climbing speed. Enter starts it at zero
 * volume, Update sets the volume multiplier on every step, and Exit stops it. As a result, the
 * loop sounds only between entering and leaving the climbing state.
 */
using System;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Actors.PlayerStates;


namespace ChalkboardParkour.Actors.PlayerSounds
{
    public class ClimbingStateSoundManager : PlayerStateSoundManager
    {
        private Sound _climb;


        public ClimbingStateSoundManager(Player player) :
            base(player)
        {
        }


        #region "Interface methods"

        public override void Load()
        {
            _climb = Managers.SoundManager.Instance.CreateLoopedSound("Audio/Player/climb", 0.5f);
        }

        public override void Unload()
        {
        }

        public override void Enter(PlayerState playerState)
        {
            Managers.SoundManager.Instance.Play(_climb, 0f);
        }

        public override void Exit()
        {
            Managers.SoundManager.Instance.Stop(_climb);
        }

        public override void Update(float dt)
        {
            // Adjust the volume based on vertical velocity

            // Obtain ratio of climbing volume by dividing by threshold
            float playingVolumeRatio = Math.Abs(PlayerCharacter.Velocity.Y) / ClimbingState.MaxSpeed;

            // The multiplier is the absolute vertical speed divided by ClimbingState.MaxSpeed. At
            // half the maximum it is 0.5, and a player resting on the pipe is silent.
            Managers.SoundManager.Instance.ChangePlayingVolumeMultiplier(_climb, playingVolumeRatio);
        }

        #endregion
    }
}
