/*
 * Defines a fixed level layout. The constructor builds the buildings, pipes and random obstacles
 * once. The level also sets a player start high on the left and a display name. The base Level
 * derives the level size, camera bounds and finish line from these obstacles.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Levels
{
    public class HighRiseLevel : Level
    {
        private List<Actor> _obstacles = new List<Actor>();

        public HighRiseLevel()
        {
            // Each Pipe is built from the building added just before it, so this variable always
            // holds the most recently added building.
            Building building;

            _obstacles.Add(building = new Building(5, 6, 5, false));
            _obstacles.Add(new Pipe(building));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 8.2f));

            _obstacles.Add(building = new Building(15, 6, 5));
            _obstacles.Add(new RandomObstacle(ObstacleType.Table, 19.5f));

            _obstacles.Add(building = new Building(33, 20, 3, false));
            _obstacles.Add(new Pipe(building));

            _obstacles.Add(building = new Building(46, 6, 2));
            _obstacles.Add(building = new Building(51, 4, 4));
            _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 54));

            _obstacles.Add(building = new Building(63, 8, 8, false));
            _obstacles.Add(new Pipe(building));

            _obstacles.Add(building = new Building(71, 4, 6));
            _obstacles.Add(building = new Building(80, 7, 6, false));

            _obstacles.Add(building = new Building(97, 3, 3));
            _obstacles.Add(new RandomObstacle(ObstacleType.Car, 105));
        }

        public override IEnumerable<Actor> Obstacles
        {
            get
            {
                return _obstacles;
            }
        }

        /// <summary>
        /// Returns a new Player at (3, 18) on every read. Unlike the cached default in Level, two
        /// reads give two different players.
        /// </summary>
        public override Player Player
        {
            get
            {
                return new Player(new Vector2(3, 18));
            }
        }

        public override string Name
        {
            get
            {
                return "High Rise";
            }
        }
    }
}
