/*
 * Plays grounded-state sounds. A landing sound is chosen from the entry vertical speed, and
 * footsteps are spread across a 2.81 s loop whose progress scales with horizontal speed.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerSounds
{
    public class GroundedStateSoundManager : PlayerStateSoundManager
    {
        private float _loopTime = 2.81f;
        private float _currentTime;
        private int _currentIndex;

        private List<Sound> _steppingSounds = new List<Sound>();
        
        private Sound _oof;
        private Sound _land;
        
        public GroundedStateSoundManager(Player player) : base(player)
        {
        }

        public override void Load()
        {
            for (int i = 1; i <= 9; i++)
            {
                // Nine looped step sounds at 0.4 volume are loaded in order, and their count sets
                // how the loop is divided.
                Sound step = SoundManager.Instance.CreateLoopedSound("Audio/Player/step" + i, 0.4f);
                _steppingSounds.Add(step);
            }

            _oof = SoundManager.Instance.CreateSound("Audio/Player/oof");
            _land = SoundManager.Instance.CreateSound("Audio/Player/land");
        }

        public override void Unload()
        {
        }

        public override void Enter(PlayerState playerState)
        {
            GroundedState groundedState = playerState as GroundedState;
            if (groundedState != null)
            {
                // A speed of 14 or more plays "oof" at a random pitch, above 5 plays the land
                // sound, and 5 or less plays nothing.
                if (System.Math.Abs(groundedState.EntryVelocity.Y) >= 14f)
                {
                    float pitch = MathUtils.RandomBetween(0.3f, 0.8f);
                    SoundManager.Instance.PlayNewInstance(_oof, pitch);
                }
                else if (System.Math.Abs(groundedState.EntryVelocity.Y) > 5f)
                {
                    SoundManager.Instance.PlayNewInstance(_land, 0.3f);
                }
            }
            _currentIndex = 0;
            // Starting at -0.1 delays the first step by 0.1 loop-seconds, or 0.1 s at full speed.
            _currentTime = -0.1f;
        }

        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
            // The fraction of max speed sets how fast the loop advances, so standing still plays
            // no steps.
            float playBackSpeed = System.Math.Abs(PlayerCharacter.Velocity.X)/Player.MaxVelocity;
            _currentTime += playBackSpeed * dt;

            // A while loop also copes with a large step that passes the loop length more than
            // once.
            while (_currentTime >= _loopTime)
            {
                _currentIndex = 0;
                _currentTime -= _loopTime;
            }

            //Play sounds here
            if (_steppingSounds.Count * _currentTime/_loopTime > _currentIndex)
            {
                // Each step owns a ninth of the loop. At t=0.5, 9*0.5/2.81≈1.6 exceeds index 1, so
                // step 1 plays. At most one step plays per Update.
                SoundManager.Instance.PlayNewInstance(_steppingSounds[_currentIndex]);
                _currentIndex++;
            }
        }
    }
}
