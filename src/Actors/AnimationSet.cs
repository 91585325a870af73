/*
 * Turns a sprite sheet into one flat list of quads and finds the right quad for a named animation
 * at a given time. The constructor walks the animations in dictionary order and gives each one a
 * run of consecutive frames, recording where that run starts. GetFrame adds the animation's
 * clamped frame number to that start. Frame timing itself lives in Animation, which
 * CalculateAnimationTime forwards to.
 */
using System.Collections.Generic;
using System.Linq;

namespace ChalkboardParkour.Actors
{
    public class AnimationSet<TKey>
    {
        Dictionary<TKey, AnimationEntry> _animationEntries = new Dictionary<TKey, AnimationEntry>();
        List<Frame> _frames = new List<Frame>();

        int _cols;
        int _rows;

        public AnimationSet(int cols, int rows, Dictionary<TKey, Animation> animations)
        {
            _cols = cols;
            _rows = rows;

            // build frames
            int framesCounter = 0;

            // The cursor is shared across animations, so each animation's frames continue on the
            // sheet where the previous animation's frames ended.
            Microsoft.Xna.Framework.Vector2 tile = Microsoft.Xna.Framework.Vector2.Zero;
            // Size of one cell in texture coordinates, e.g. 1 column and 8 rows gives (1, 0.125).
            Microsoft.Xna.Framework.Vector2 tileSize = Microsoft.Xna.Framework.Vector2.One / new Microsoft.Xna.Framework.Vector2(cols, rows);
            Microsoft.Xna.Framework.Vector2 framePadding = Microsoft.Xna.Framework.Vector2.Zero;

            foreach (var animationKV in animations)
            {
                var animation = animationKV.Value;
                _animationEntries[animationKV.Key] = new AnimationEntry()
                {
                    Animation = animation,
                    framesOffset = framesCounter
                };

                // Scales the cell's coordinates by the animation's Tile vector, which is One
                // unless the animation was made with Tiled.
                Microsoft.Xna.Framework.Vector2 frameTexture = animation.Tile;

                for (int i = framesCounter, limit = framesCounter + animation.NumFrames; i < limit; i++)
                {
                    _frames.Insert(i, new Frame(frameTexture * tile, frameTexture * ((tile + tileSize) - framePadding)));
                    tile += new Microsoft.Xna.Framework.Vector2(tileSize.X, 0);
                    // Wraps to the next row at the right edge: with 1 column the cursor reaches X
                    // = 1 after every frame and moves on to (0, 0.125), (0, 0.25) and so on.
                    if (tile.X >= 1)
                    {
                        tile += new Microsoft.Xna.Framework.Vector2(-tile.X, tileSize.Y);
                    }
                    framesCounter++;
                }
            }
        }

        public IEnumerable<Animation> Animations
        {
            get
            {
                return _animationEntries.Values.Select(a => a.Animation);
            }
        }

        public Frame GetFrame(TKey animationKey, float currentAnimationTime)
        {
            var entry = _animationEntries[animationKey];
            // GetFrameNumber clamps to the animation's own frame count, so the index stays inside
            // its run; an unknown key throws from the dictionary indexer.
            return _frames[entry.framesOffset + entry.Animation.GetFrameNumber(currentAnimationTime)];
        }

        public float CalculateAnimationTime(TKey animationKey, float currentAnimationTime, float dt)
        {
            return _animationEntries[animationKey].Animation.GetNewAnimationTime(currentAnimationTime, dt);
        }

        class AnimationEntry
        {
            public Animation Animation { get; set; }
            public int framesOffset { get; set; }
        }
    }
}
