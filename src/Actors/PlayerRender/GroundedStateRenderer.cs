/*
 * Animates the running player, driving the looping run cycle by horizontal speed relative to
 * Player.MaxVelocity. When the player is effectively still, Update resets the frame instead, so
 * standing shows the first frame. Draw lifts the sprite slightly above the body position and flips
 * it when the player faces right.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors.PlayerStates;
using System.Collections.Generic;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class GroundedStateRenderer : PlayerStateRenderer
    {
        #region Properties

        // Gah! I wanted to do this in constants, but this one is runtime-initialized
        private Vector2 _renderSize = new Vector2(3f, 3f);
        /// <summary>
        /// Raises the drawn sprite 0.1 units above the body position.
        /// </summary>
        private Vector2 _renderOffset = new Vector2(0.0f, 0.1f);

        #endregion

        #region Private fields

        private Sprite _groundedSprite;

        #endregion


        #region Constructor

        public GroundedStateRenderer(Player player) :
            base(player)
        {

        }

        #endregion


        #region Public methods

        public override void Load()
        {
            _groundedSprite = Singleton<SpriteFactory>.Instance.Load("Grounded",
                "Game/Player/grounded", 5, 2, new Dictionary<string, Animation>() {
                    { "Running", new Animation(10, 16f, true) },
                });
        }

        public override void Enter(PlayerState playerState)
        {
            _groundedSprite.ResetFrame();
        }
        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
            // Speed as a fraction of the maximum. At half of MaxVelocity, the run cycle advances
            // at half its rate.
            float speedRatio = Math.Abs(PlayerCharacter.Velocity.X) / Player.MaxVelocity;
            if (speedRatio > 0.001f)
            {
                _groundedSprite.AdvanceFrame("Running", dt * speedRatio);
            }
            else  // Velocity is 0 (or very very small)
            {
                // Holding frame zero while stopped means running always restarts from the
                // beginning of the cycle.
                _groundedSprite.ResetFrame();
            }
        }

        public override void Draw(BasicEffect effect)
        {
            effect.World = CreateWorldMatrix(PlayerCharacter.Position + _renderOffset,
                _renderSize, 0f);

            if (PlayerCharacter.Direction == 1)  // right
            {
                _groundedSprite.DrawFlippedX(effect, "Running");
            }
            else // left
            {
                _groundedSprite.Draw(effect, "Running");
            }
        }

        #endregion
    }
}
