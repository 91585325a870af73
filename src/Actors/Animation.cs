using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors
{
    /// <summary>
    /// Normally, animations are defined by the number of frames that occur on a sprite sheet.
    /// However, some textures have multiple animations tiled in a single texture, ordered at 90 degrees from the frame-first order,
    /// which means the normal method of animation will produce duplicate or undefined animations.
    /// We handle this by a special animation mode for which the number of frames is exactly one.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// A single looping frame; a new instance is returned each call.
        /// </summary>
        public static Animation Default
        {
            get{
                return new Animation(1, 1, true);
            }
        }

        public static Animation Tiled(Vector2 tileAmount)
        {
            return new Animation(tileAmount);
        }

        public static Animation DefaultFramed(int columns, int rows)
        {
            // All cells of the sheet played in order at 1 fps without looping, e.g. 1 by 8 gives 8
            // frames lasting 8 seconds.
            return new Animation(rows * columns, 1, false);
        }

        public static Dictionary<string, Animation> GenerateSingleAnimation(int columns, int rows)
        {
            return new Dictionary<string, Animation>()
            {
                {"Default", DefaultFramed(columns, rows)}
            };
        }

        public int NumFrames { get; private set; }
        public float Fps { get; private set; }
        public bool Loop { get; private set; }

        public float Duration
        {
            // Fps of zero would give an infinite or undefined duration.
            get { return NumFrames / Fps; }
        }

        public Vector2 Tile { get; private set; }

        public Animation(int numFrames, float fps, bool loop)
        {
            NumFrames = numFrames;
            Fps = fps;
            Loop = loop;
            Tile = Vector2.One;
        }

        protected Animation(Vector2 tile)
        {
            NumFrames = 1;
            Fps = 1;
            Loop = false;
            Tile = tile;
        }

        public int GetFrameNumber(float t)
        {
            // Truncates toward zero and clamps to the valid range, so times past the end show the
            // last frame.
            int frame = (int)(t * Fps);
            return Math.Min(NumFrames - 1, Math.Max(frame, 0));
        }

        /// <summary>
        /// Looping time wraps once by one duration; a large dt may still leave time outside the
        /// range.
        /// </summary>
        public float GetNewAnimationTime(float time, float dt)
        {
            time += dt;
            if (time >= Duration)
            {
                if (Loop)
                {
                    time -= Duration;
                }
                else
                {
                    // The small margin keeps the time below Duration so the last frame, not a
                    // wrap, is shown.
                    time = Duration - 0.01f;
                }
            }
            else if (time <= 0)
            {
                if (Loop)
                {
                    time += Duration;
                }
                else
                {
                    time = 0;
                }
            }
            return time;
        }
    }
}
