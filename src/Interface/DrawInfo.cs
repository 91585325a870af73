/*
 * Describes one HUD draw: a sprite, a screen position, a size derived from the sprite's frame
 * size, and a tint colour that starts as white.
 */
using ChalkboardParkour.Actors;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Interface
{
    public class DrawInfo
    {
        public DrawInfo(Sprite sprite, Vector2 position)
        {
            Sprite = sprite;
            Position = position;
            Scale = 1;

            Color = Vector3.One;
        }

        public Sprite Sprite { get; set; }
        public Vector2 Position { get; set; }
        /// <summary>
        /// Write-only: setting Scale overwrites Size with the frame size times the value. A 64 by
        /// 32 frame at scale 2 gives 128 by 64. The constructor applies 1, so Sprite must be
        /// non-null at that point.
        /// </summary>
        public float Scale { set { Size = Sprite.FrameSize * value; } }
        public Vector2 Size { get; set; }
        public Vector3 Color { get; set; }
    }
}
