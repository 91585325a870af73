/*
 * Draws the player while hanging, using a single-frame sprite. The sprite is mirrored to match the
 * player's facing and nudged toward that side.
 */
using ChalkboardParkour.Actors.PlayerStates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class HangingStateRenderer : PlayerStateRenderer
    {
        private Sprite _hangingSprite;
        
        /// <summary>
        /// These are world-space width and height used to scale the sprite quad.
        /// </summary>
        private Vector2 _renderSize = new Vector2(1.3f, 2);

        public HangingStateRenderer(Player player) : base(player)
        {
        }

        public override void Load()
        {
            _hangingSprite = Singleton<SpriteFactory>.Instance.Load("Hanging", "Game/Player/hanging", 1, 1);
        }

        public override void Enter(PlayerState playerState)
        {
            // The frame is reset on each entry so the state always starts from the first frame.
            _hangingSprite.ResetFrame();
        }
        
        public override void Exit()
        {
        }

        public override void Update(float dt)
        {
        }

        public override void Draw(BasicEffect effect)
        {
            // The sprite is shifted 0.2 units along the facing direction, so it sits toward the
            // wall being held.
            effect.World = CreateWorldMatrix(PlayerCharacter.Position + new Vector2(PlayerCharacter.Direction * 0.2f, 0), _renderSize, 0);
            // A Direction of exactly 1 draws unflipped, and any other value draws mirrored.
            if (PlayerCharacter.Direction == 1)
            {
                _hangingSprite.Draw(effect);
            }
            else
            {
                _hangingSprite.DrawFlippedX(effect);
            }
        }
    }
}
