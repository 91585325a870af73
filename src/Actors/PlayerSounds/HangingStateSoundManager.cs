/*
 * Plays the soft oof sound when the player grabs a ledge hard enough. It reads EntryVelocity,
 * which HangingState.EnterState records before zeroing the body's velocity.
 */
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Actors.PlayerStates;


namespace ChalkboardParkour.Actors.PlayerSounds
{
    public class HangingStateSoundManager : PlayerStateSoundManager
    {
        private Sound _softOof;


        public HangingStateSoundManager(Player player) :
            base(player)
        {
        }


        #region "Interface methods"

        public override void Load()
        {
            _softOof = Managers.SoundManager.Instance.CreateSound("Audio/Player/softoof", 1f);
        }

        public override void Unload()
        {
        }

        public override void Enter(PlayerState playerState)
        {
            // A state other than HangingState plays nothing.
            var hangingState = playerState as HangingState;

            if (hangingState != null)
            {
                // A squared speed above 80 means a speed above about 8.94. For example, an entry
                // velocity of (0, -9) qualifies, but (0, -8) does not.
                if (hangingState.EntryVelocity.LengthSquared() > 80)
                {
                    // Play Slow "oof"
                    float pitch = MathUtils.RandomBetween(0.3f, 0.8f);
                    // Each hard grab plays a new instance with a random pitch between 0.3 and 0.8.
                    Managers.SoundManager.Instance.PlayNewInstance(_softOof, pitch);
                }
            }
        }

        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
        }

        #endregion
    }
}
