/*
 * Base class for per-state player renderers. Each renderer is given its player, loads its own
 * sprites and draws them through a world matrix built by the shared helper.
 */
using ChalkboardParkour.Actors.PlayerStates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public abstract class PlayerStateRenderer
    {
        public PlayerStateRenderer(Player player)
        {
            PlayerCharacter = player;
        }

        protected Player PlayerCharacter
        {
            get; private set;
        }

        public abstract void Load();

        public abstract void Enter(PlayerState playerState);
        public abstract void Exit();
        public abstract void Update(float dt);
        public abstract void Draw(BasicEffect effect);

        protected Matrix CreateWorldMatrix(Vector2 position, Vector2 size, float rotation)
        {
            Matrix scale = Matrix.CreateScale(size.X, size.Y, 1);
            Matrix transform = Matrix.CreateTranslation(position.X, position.Y, PlayerCharacter.Z);
            Matrix rotate = Matrix.CreateRotationZ(rotation);

            // XNA uses row vectors, so this product scales first, then rotates about the origin,
            // then translates to the position at the player's Z.
            return scale * rotate * transform;
        }
    }
}
