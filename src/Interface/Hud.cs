/*
 * Draws HUD sprites on a fixed 1920 by 1080 virtual screen through one BasicEffect shared by every
 * element. Initialize must run after the graphics device exists and before DrawHudElement. Each
 * element gives a top-left position with Y growing downward, and that position is turned into a
 * centre point in the effect's Y-up space.
 */
using ChalkboardParkour.Actors;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Interface
{
    public class Hud : Singleton<Hud>
    {
        private BasicEffect _effect;

        public Hud()
        {
        }

        public void Initialize()
        {
            _effect = new BasicEffect(Singleton<GraphicsManager>.Instance.GraphicsDevice);
            // Maps 0..1920 by 0..1080 onto the screen with Y pointing up, whatever the back buffer
            // size.
            _effect.Projection = Matrix.CreateOrthographicOffCenter(0, 1920, 0, 1080, -1, 1);
            _effect.TextureEnabled = true;
            _effect.VertexColorEnabled = false;
        }

        public void DrawHudElement(DrawInfo drawInfo)
        {
            Matrix scaleMatrix = Matrix.CreateScale(new Vector3(drawInfo.Size.X, drawInfo.Size.Y, 1));

            // Flips Y into the projection's upward axis and writes the result back into drawInfo;
            // a Position.Y of 100 becomes 980.
            drawInfo.Position = new Vector2(drawInfo.Position.X, 1080 - drawInfo.Position.Y);
            // Adds half the width and subtracts half the height because the sprite quad is centred
            // on its origin. Position (100, 980) with Size (200, 50) gives the centre (200, 955).
            Matrix translateMatrix = Matrix.CreateTranslation(new Vector3(drawInfo.Position.X + drawInfo.Size.X / 2,
                                                                          drawInfo.Position.Y - drawInfo.Size.Y / 2,
                                                                          -1));
            _effect.World = scaleMatrix * translateMatrix;
            _effect.DiffuseColor = drawInfo.Color;
            drawInfo.Sprite.Draw(_effect);
        }

        public static Vector2 GetCenterPosition(Sprite sprite)
        {
            // Returns the top-left position that centres a frame on the virtual screen; a 400 by
            // 200 frame gives (760, 440).
            return (new Vector2(1920, 1080) - sprite.FrameSize) / 2;
        }
    }
}
