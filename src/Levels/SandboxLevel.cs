/*
 * Sets up a 100 by 25 sandbox level with a player near the start and a row of obstacles:
 * buildings, a pipe built from the first building, and a phone box.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Levels
{
    public class SandboxLevel : Level
    {
        Player _player;
        List<Actor> _obstacles = new List<Actor>();

        public SandboxLevel()
        {
            _player = new Player(new Vector2(1, 2.9f));
            // This overload passes no skipped floors and no balconies, so only the full-height
            // mount points are created.
            var b = new Building(15, 4, 4, false);
            _obstacles.Add(b);
            _obstacles.Add(new Pipe(b));
            // The trailing integers are floors without balconies; skipping 0 to 4 leaves this
            // six-floor building one balcony, at floor 5.
            _obstacles.Add(new Building(19, 4.0f, 6, true, false, 0, 1, 2, 3, 4));
            _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 30.5f));
            _obstacles.Add(new Building(34.5f, 6.0f, 6, true, false, 0));
            _obstacles.Add(b = new Building(44.5f, 4, 6, true, false, 3, 4, 5));
        }

        public override Player Player { get { return _player; } }
        public override IEnumerable<Actor> Obstacles { get { return _obstacles; } }
        public override Vector2 Size { get { return new Vector2(100, 25); } }
    }
}
