/*
 * Builds one fixed course in the constructor by appending buildings, pipes and random obstacles to
 * a private list. Obstacles returns that list as is, and Name gives the display name.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Actors;
using ChalkboardParkour;


namespace ChalkboardParkour.Levels
{
    /// <summary>
    /// The harder course. Building arguments in order are x, width, then floor/balcony options as
    /// named in TutorialLevel.
    /// </summary>
    public class TricksyLevel : Level
    {
        private List<Actor> _obstacles = new List<Actor>();

        public TricksyLevel()
            : base()
        {
            // Reused for each building, so each Pipe can attach to the building added just before
            // it.
            Building building;
            // Buildings run from x 5 to x 135, with ground obstacles placed between them.
            _obstacles.Add(building = new Building(5, 6, 4, true, true, new int[] {}));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 12));
            _obstacles.Add(building = new Building(20, 8.5f, numFloors: 3));
            _obstacles.Add(new Pipe(building));
            _obstacles.Add(building = new Building(36, 5, 6, true, true, new int[] {}));
            _obstacles.Add(building = new Building(46, 7.5f, 4, true, false, new int[] { 3, 4 }));
            // A table and a bin at 59 and 61 sit only two units apart.
            _obstacles.Add(new RandomObstacle(ObstacleType.Table, 59));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 61));
            _obstacles.Add(building = new Building(75, 7, 3, true, true, new int[] { }));
            // The car at x 67 is added after the building at x 75, so list order does not follow x
            // position.
            _obstacles.Add(new RandomObstacle(ObstacleType.Car, 67, true));
            _obstacles.Add(building = new Building(90, 3, numFloors: 3));
            _obstacles.Add(new Pipe(building));
            _obstacles.Add(building = new Building(94.5f, 6, 5, true, false, new int[] { 0, 1, 2, 3 }));
            _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 107));
            _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 122));
            _obstacles.Add(building = new Building(128, 4, 5, true, true, new int[] { 4 }));
            _obstacles.Add(building = new Building(135, 3.2f, 5, true, false, new int[] { 2 }));
        }

        public override IEnumerable<Actor> Obstacles
        {
            get
            {
                return _obstacles;
            }
        }

        public override string Name
        {
            get
            {
                // The display name, which differs from the class name.
                return "Weaver";
            }
        }
    }
}
