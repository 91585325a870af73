/*
 * Animates the player on a pipe, moving the looping climb animation only while the body moves
 * vertically. Enter resets the frame, Update scales each advance by vertical velocity, and Draw
 * places the sprite at a fixed offset from the body.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors.PlayerStates;
using System.Collections.Generic;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class ClimbingStateRenderer : PlayerStateRenderer
    {
        private Sprite _climbingSprite;


        #region Properties

        private Vector2 _renderSize = new Vector2(3f, 3f);

        #endregion


        #region Constructor

        public ClimbingStateRenderer(Player player) :
            base(player)
        {
        }

        #endregion


        #region Public Methods

        public override void Load()
        {
            _climbingSprite = Singleton<SpriteFactory>.Instance.Load("Climbing",
                "Game/Player/climbing", 4, 3, new Dictionary<string, Animation>() {
                    { "Climbing", new Animation(9, 5f, true) },
                });
        }

        public override void Enter(PlayerState playerState)
        {
            _climbingSprite.ResetFrame();
        }
        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
            // Only advance by speed
            if (Math.Abs(PlayerCharacter.Velocity.Y) > 0.1f)
            {
                // The step is dt times the signed vertical velocity, so the animation's pace
                // follows climbing speed. At 2 units per second it moves twice as far per update
                // as at 1.
                _climbingSprite.AdvanceFrame("Climbing", dt * PlayerCharacter.Velocity.Y);
            }
        }

        public override void Draw(BasicEffect effect)
        {
            // Account for the left and right side of the sprite sheet being filled unevenly,
            // causing it to be aligned towards one direction
            var climbingPosition = PlayerCharacter.Position - new Vector2(0.5f, 0);

            effect.World = CreateWorldMatrix(climbingPosition, _renderSize, 0f);
            
            // The flip is the reverse of the other renderers: facing right draws unflipped here.
            if (PlayerCharacter.Direction == 1)  // right
            {
                _climbingSprite.Draw(effect, "Climbing");
            }
            else // left
            {
                _climbingSprite.DrawFlippedX(effect, "Climbing");
            }
        }

        #endregion
    }
}
