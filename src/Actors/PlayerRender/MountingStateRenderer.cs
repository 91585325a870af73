/*
 * Animates the player climbing onto a ledge with a non-looping animation. Enter records the body
 * position at the start of the mount. Draw anchors the sprite at that position plus one unit up,
 * rather than following the body, so the picture stays fixed while the body moves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors.PlayerStates;
using System.Collections.Generic;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class MountingStateRenderer : PlayerStateRenderer
    {
        #region Private fields

        private Sprite _mountingSprite;
        /// <summary>
        /// Set in Enter and used by Draw for every frame of this mount.
        /// </summary>
        private Vector2 _initialPlayerPosition;

        #endregion


        #region Properties

        private Vector2 _renderSize = new Vector2(2.4f, 4f);

        #endregion

        #region Constructor

        public MountingStateRenderer(Player player) :
            base(player)
        {
        }

        #endregion


        #region Public Methods

        public override void Load()
        {
            _mountingSprite = Singleton<SpriteFactory>.Instance.Load("Mounting",
                "Game/Player/mounting", 5, 3, new Dictionary<string, Animation>() {
                    { "Mounting", new Animation(15, 25f, false) },
                });
        }

        public override void Enter(PlayerState playerState)
        {
            _mountingSprite.ResetFrame();
            
            // Starting position of entire 'mounting' animation
            _initialPlayerPosition = PlayerCharacter.Position;
        }

        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
            // Advances by plain dt, independent of player velocity, unlike the grounded and
            // climbing renderers.
            _mountingSprite.AdvanceFrame("Mounting", dt);
        }

        public override void Draw(BasicEffect effect)
        {
            // The 1-unit upward shift is applied to the entry position, so the sprite does not
            // move with the body during the mount.
            effect.World = CreateWorldMatrix(_initialPlayerPosition + new Vector2(0, 1f),
                _renderSize, 0f);

            if (PlayerCharacter.Direction == 1)  // right
            {
                _mountingSprite.DrawFlippedX(effect, "Mounting");
            }
            else // left
            {
                _mountingSprite.Draw(effect, "Mounting");
            }
        }

        #endregion
    }
}
