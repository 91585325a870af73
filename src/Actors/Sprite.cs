/*
 * Draws one cell of a sprite sheet, choosing the cell from a named animation and a single running
 * time. The copy constructor shares the texture and frame set with its source but starts its own
 * time at zero, so copies animate independently. AdvanceFrame and SetFrameTime move the time
 * through Animation's wrap or clamp rules, and Draw and DrawFlippedX render the matching Frame.
 */
using System.Collections.Generic;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Actors
{
    public class Sprite
    {
        internal const string DefaultAnimationKey = "Default";
        public Microsoft.Xna.Framework.Graphics.Texture2D Texture { get; private set; }
        public int Rows { get; private set; }
        public int Columns { get; private set; }

        public Vector2 FrameSize
        {
            get
            {
                // Pixel size of one cell, e.g. a 256 by 512 texture with 1 column and 8 rows gives
                // 256 by 64.
                return new Vector2(Texture.Bounds.Width, Texture.Bounds.Height) / new Vector2(Columns, Rows);
            }
        }

        public AnimationSet<string> _animationSet;
        /// <summary>
        /// One time is kept for all keys, so changing the animation key carries the time over
        /// rather than restarting it; ResetFrame sets it back to zero.
        /// </summary>
        float frameTime = 0;

        public Sprite(Sprite other)
        {
            this.Texture = other.Texture;
            this._animationSet = other._animationSet;
            this.Rows = other.Rows;
            this.Columns = other.Columns;
        }

        public Sprite(Microsoft.Xna.Framework.Graphics.Texture2D texture, int cols, int rows, Dictionary<string, Animation> animations)
        {
            Texture = texture;
            _animationSet = new AnimationSet<string>(cols, rows, animations);
            Rows = rows;
            Columns = cols;
        }

        public void AdvanceFrame(string key, float dt)
        {
            frameTime = _animationSet.CalculateAnimationTime(key, frameTime, dt);
        }

        public void SetFrameTime(string key, float t)
        {
            // Time is measured from zero within the given animation.
            frameTime = _animationSet.CalculateAnimationTime(key, 0, t);
        }

        public void ResetFrame()
        {
            frameTime = 0;
        }

        public void Draw(BasicEffect effect)
        {
            Draw(effect, DefaultAnimationKey);
        }

        public void Draw(BasicEffect effect, string animationKey)
        {
            var frame = _animationSet.GetFrame(animationKey, frameTime);
            frame.Draw(effect, Texture);
        }

        public void DrawFlippedX(BasicEffect effect)
        {
            DrawFlippedX(effect, DefaultAnimationKey);
        }

        public void DrawFlippedX(BasicEffect effect, string animationKey)
        {
            var frame = _animationSet.GetFrame(animationKey, frameTime);
            frame.DrawFlippedX(effect, Texture);
        }
    }
}
