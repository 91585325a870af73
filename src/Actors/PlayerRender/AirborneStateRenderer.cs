/*
 * Animates the player in the air, choosing either a timed jump animation or a looping fall
 * animation. Enter reads the vertical velocity: upward motion starts Jump, with its duration set
 * to the time to the apex, and anything else goes straight to Falling. Update plays Jump at a rate
 * that fits its frames into that duration, then resets the sprite and switches to Falling. Draw
 * picks its animation name from the same flag. Load must run before Enter, because Enter resets
 * the sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors.PlayerStates;
using System.Collections.Generic;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class AirborneStateRenderer : PlayerStateRenderer
    {
        private Sprite _airborneSprite;
        private float _jumpDuration;
        private float _elapsedJumpDuration;
        private bool _jumping;

        #region Properties

        private Vector2 _renderSize = new Vector2(2.36f, 3f);

        #endregion


        #region Constructor
        public AirborneStateRenderer(Player player) :
            base(player)
        {
        }

        #endregion


        #region Interface methods

        public override void Load()
        {
            _airborneSprite = Singleton<SpriteFactory>.Instance.Load("Airborne",
                "Game/Player/airborne", 5, 3, new Dictionary<string, Animation>() {
                    { "Falling", new Animation(5, 15f, true) },
                    { "PrepareJump", new Animation(2, 1f, false) },
                    { "Jump", new Animation(8, 1f, false) },
                });
        }

        public override void Enter(PlayerState playerState)
        {
            _airborneSprite.ResetFrame();

            float yVelocity = PlayerCharacter.Velocity.Y;

            // Positive Y is upward, since gravity is negative. A dyno, which sets Y to 11, also
            // shows Jump, while walking off an edge with Y at or below zero shows Falling.
            if (yVelocity > 0) // We've jumped
            {
                _elapsedJumpDuration = 0;
                // This is the time to reach the top of the jump, v/g. Gravity Y is negative, hence
                // the minus sign. For v = 11 and g = -20, that is 0.55 s.
                _jumpDuration = -yVelocity / Singleton<PhysicsManager>.Instance.World.Gravity.Y;
                _jumping = true;
            }
            else
            {
                _jumpDuration = 0;
                _jumping = false;
            }
        }

        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
            if (_jumping)
            {
                // The rate is dt times 8 over the rise time, where 8 is the Jump frame count set
                // in Load. With a 0.55 s rise and dt of 0.01, the step is about 0.145.
                _airborneSprite.AdvanceFrame("Jump", 8 * dt / _jumpDuration);

                _elapsedJumpDuration += dt;

                // Reached max jump, switch to falling renderer
                if (_elapsedJumpDuration > _jumpDuration)
                {
                    _jumping = false;
                    // Reset here so that Falling starts from its first frame rather than from
                    // where Jump stopped.
                    _airborneSprite.ResetFrame();
                }
            }
            else
            {
                _airborneSprite.AdvanceFrame("Falling", dt);
            }
        }

        public override void Draw(BasicEffect effect)
        {
            effect.World = CreateWorldMatrix(PlayerCharacter.Position, _renderSize, 0f);

            string anim = _jumping ? "Jump" : "Falling";

            // Facing right uses the flipped draw here, as in the grounded and mounting renderers.
            if (PlayerCharacter.Direction == 1)  // right
            {
                _airborneSprite.DrawFlippedX(effect, anim);
            }
            else // left
            {
                _airborneSprite.Draw(effect, anim);
            }
        }

        #endregion
    }
}
