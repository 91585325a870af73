/*
 * Defines the level named "Hurdle" as a fixed list of eight random obstacles of set types, each
 * built with an increasing float argument from 20 to 67.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Levels
{
    class HurdleLevel : Level
    {
        List<Actor> _obstacles = new List<Actor>();
        public HurdleLevel()
        {
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 20.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 25.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 35.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 45.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 46.5f));
            _obstacles.Add(new RandomObstacle(ObstacleType.Table, 55.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.Table, 65.0f));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 67.0f));
        }


        /// <summary>
        /// Returns the same list on every access, so callers share the obstacle instances built in
        /// the constructor.
        /// </summary>
        public override IEnumerable<Actor> Obstacles { get { return _obstacles; } }
        public override string Name { get { return "Hurdle"; } }
    }
}
