/*
 * Base level whose dimensions come from its obstacles. Size is computed on first read from the
 * farthest obstacle corner and the camera size. CameraBounds, Finish and the default Layers are
 * all built from Size. Subclasses supply Obstacles and may override the player, name, music and
 * layers. Because Size is cached on first read, obstacles must already be in place by then.
 */
using System.Collections.Generic;
using System.Linq;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Levels
{
    public abstract class Level : ILevel
    {
        private Vector2? _size = null;
        private Rectangle? _cameraBounds = null;
        private Player _player = null;

        protected Level()
        {
        }

        public abstract IEnumerable<Actor> Obstacles { get; }

        public virtual Vector2 Size
        {
            get
            {
                if (_size == null)
                {
                    // Adding the camera size keeps the level at least one screen large. A farthest
                    // corner of (108, 21) with a 16 by 9 camera gives a size of (120, 22).
                    var positions = Obstacles.Select(a => a.Position + a.Size).ToList();
                    positions.Add(Scene.CameraSize);
                    var maxX = positions.Max(a => a.X);
                    var maxY = positions.Max(a => a.Y);
                    _size = new Vector2(maxX + 12, maxY + 1);
                }
                return _size.Value;
            }
        }

        public virtual Rectangle CameraBounds
        {
            get
            {
                if (_cameraBounds == null)
                {
                    // Truncated to whole units, starting one unit below zero and 1.5 units taller
                    // than Size; a size of (120, 22) gives bounds 0, -1, 120, 23.
                    _cameraBounds = new Rectangle(0, -1, (int)(Size.X + 0.5f), (int)(Size.Y + 1.5f));
                }
                return _cameraBounds.Value;
            }
        }

        public virtual float Finish
        {
            // Places the finish line two units before the right edge, so a width of 120 gives 118.
            get { return Size.X - 2; }
        }

        public virtual string MusicResourceName
        {
            get { return "Audio/Music/play"; }
        }

        public virtual List<Layer> Layers
        {
            get
            {
                // Builds fresh layers on every read, so each read also gets newly randomised
                // clouds.
                return Layer.DefaultLayers(Size, Scene.CameraSize);
            }
        }

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        protected static Player CreateDefaultPlayer()
        {
            return new Player(new Vector2(3, 0.9f));
        }

        public virtual Player Player
        {
            get
            {
                // Created on first read and cached, so later reads return the same player.
                return _player ?? (_player = CreateDefaultPlayer());
            }
        }
    }
}
