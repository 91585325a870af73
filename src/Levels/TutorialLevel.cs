/*
 * Defines the tutorial levels, each a small course that teaches one move. Each subclass fills the
 * shared protected obstacle list in its constructor and supplies a long Message and a short Tip.
 * The abstract base returns that list unchanged as Obstacles. Messages break their lines with \r\n
 * pairs.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using Microsoft.Xna.Framework;


namespace ChalkboardParkour.Levels
{
    /// <summary>
    /// Base for tutorial levels. Subclasses must provide Message and Tip text and add their
    /// obstacles to _obstacles.
    /// </summary>
    public abstract class TutorialLevel : Level
    {
        public abstract string Message { get; }
        public abstract string Tip { get; }


        /// <summary>
        /// Initialised where declared, so the list already exists when a subclass constructor body
        /// runs and adds to it.
        /// </summary>
        protected List<Actor> _obstacles = new List<Actor>();

        public TutorialLevel()
        {
        }

        /// <summary>
        /// Returns the list itself rather than a copy.
        /// </summary>
        public override IEnumerable<Actor> Obstacles
        {
            get
            {
                return _obstacles;
            }
        }
    }

    /// <summary>
    /// Adds no obstacles. It is the only tutorial level here that overrides Size, setting a 24 by
    /// 12 world.
    /// </summary>
    public class TutorialLevelRun : TutorialLevel
    {
        public override string Message
        {
            get
            {
                // The \r\n pairs split this message into three lines.
                return "Welcome to Chalkboard Parkour, where you \r\nhave to get to the flag as quickly as possible.\r\nMove the thumbstick to run to the flag.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Use the left thumbstick to move";
            }
        }
        public override Vector2 Size
        {
            get { return new Vector2(24, 12); }
        }
    }

    public class TutorialLevelJump : TutorialLevel
    {
        public TutorialLevelJump()
            : base()
        {
            // Four ground obstacles at x 10, 20, 30 and 35. The last two bins are only 5 apart.
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 10));
            _obstacles.Add(new RandomObstacle(ObstacleType.Table, 20));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 30));
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 35));
        }

        public override string Message
        {
            get
            {
                return "On your journey there will be obstacles in\r\nyour way. Press A while running to jump over them.";
            }
        }

        public override string Tip
        {
            get
            {
                // Tips stay on one line, with no \r\n breaks.
                return "Press A to jump";
            }
        }
    }

    public class TutorialLevelVault : TutorialLevel
    {
        public TutorialLevelVault() : base()
        {
            // A single car, the obstacle the vault message refers to.
            _obstacles.Add(new RandomObstacle(ObstacleType.Car, 10));
        }

        public override string Message
        {
            get
            {
                return "Some obstacles require that little extra.  Press\r\nboth triggers while jumping to perform a vault, giving you a higher jump.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Press both triggers while jumping to vault";
            }
        }
    }

    public class TutorialLevelGrabAndMount : TutorialLevel
    {
        public TutorialLevelGrabAndMount() : base()
        {
            // A 3-wide building at x 10, with every other option left at its default.
            _obstacles.Add(new Building(10, 3));
        }

        public override string Message
        {
            get
            {
                return "Sometimes you won't be able to reach the top of a building.\r\nWhen this happens, you will grab on.  Press both triggers while grabbing on\r\nto climb up to the building roof.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Press both triggers while holding on to climb to roof";
            }
        }
    }

    public class TutorialLevelClimb : TutorialLevel
    {
        public TutorialLevelClimb() : base()
        {
            // Each building is added before the pipe built from it, one with 1 floor and one with
            // 2.
            Building building1 = new Building(10, 5, numFloors: 1);
            _obstacles.Add(building1);
            _obstacles.Add(new Pipe(building1));
            Building building2 = new Building(21, 5, numFloors: 2);
            _obstacles.Add(building2);
            _obstacles.Add(new Pipe(building2));
        }

        public override string Message
        {
            get
            {
                return "Some buildings are even higher.  This level has buildings with\r\npipes on them.  Move the thumbstick up and down to climb the pipes.  Remember\r\nto press the 2 triggers at the top to get to the roof.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Use the thumbstick to climb up and down pipes";
            }
        }
    }

    public class TutorialLevelDyno : TutorialLevel
    {
        public TutorialLevelDyno() : base()
        {
            // Three balconied buildings of 1, 2 and 3 floors at x 10, 20 and 30, each one higher
            // than the last.
            _obstacles.Add(new Building(10, 3, numFloors: 1, hasBalconies: true));
            _obstacles.Add(new Building(20, 3, numFloors: 2, hasBalconies: true));
            _obstacles.Add(new Building(30, 3, numFloors: 3, hasBalconies: true));
        }

        public override string Message
        {
            get
            {
                return "The buildings here do not have a handy pipe to climb up, so you\r\nwill have to use the balconies.  Press the triggers while grabbing on to\r\na balcony to dyno to the next one.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Press the triggers while holding on to dyno";
            }
        }
    }

    public class TutorialLevelBalconyJump : TutorialLevel
    {
        public TutorialLevelBalconyJump() : base()
        {
            // Options are named here. The first two buildings have an empty ground floor and an
            // empty floorsWithoutBalcony list, while the third has no empty ground floor and lists
            // floor 2.
            _obstacles.Add(new Building(10, 3, numFloors: 2, hasBalconies: true, emptyGroundFloor: true, floorsWithoutBalcony: new int[] { }));
            _obstacles.Add(new Building(20, 3, numFloors: 3, hasBalconies: true, emptyGroundFloor: true, floorsWithoutBalcony: new int[] { }));
            _obstacles.Add(new Building(27, 3, numFloors: 3, hasBalconies: true, emptyGroundFloor: false, floorsWithoutBalcony: new int[] { 2 }));
        }

        public override string Message
        {
            get
            {
                return "Some buildings have an open entryway on the ground floor. You can walk \r\nright under them. These buildings don't have a balcony on the first\r\nfloor, so you can't dyno up them without first gaining some altitude.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Hold the thumbstick and press A to jump between balconies";
            }
        }
    }

    public class TutorialLevelRecap : TutorialLevel
    {
        public TutorialLevelRecap() : base()
        {
            // Combines earlier obstacles: a bin, a 1-floor building with a pipe, a 5-wide
            // building, then a car.
            _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 10));
            Building building1 = new Building(14, 4, numFloors: 1);
            _obstacles.Add(building1);
            _obstacles.Add(new Pipe(building1));
            // Building(22, 5) uses the default floor count, unlike the 1-floor building before it.
            _obstacles.Add(new Building(22, 5));
            _obstacles.Add(new RandomObstacle(ObstacleType.Car, 26));
        }

        public override string Message
        {
            get
            {
                // The message for the final tutorial, split over two lines.
                return "Congratulations! You have learnt all there is to know.\r\nNow try and make it to the end to finish the tutorial.";
            }
        }

        public override string Tip
        {
            get
            {
                return "Try to make it to the end";
            }
        }
    }
}
