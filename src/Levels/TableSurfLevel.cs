/*
 * Lays out a fixed course, mostly two-unit-wide tables, with one obstacle between tables after the
 * first gaps and a car at the end. Each x value is an obstacle's left edge.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;

namespace ChalkboardParkour.Levels {
  public class TableSurfLevel : Level {
    private List<Actor> _obstacles = new List<Actor>();

    public TableSurfLevel() {
      // Four tables, each 2 wide at x = 10, 12, 14 and 16, touch edge to edge and make one surface
      // from 10 to 18.
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 10));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 12));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 14));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 16));

      // From here, tables start every 6 units. The table at 22 spans 22 to 24, leaving a 4-unit
      // gap to the one at 28.
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 22));

      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 28));

      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 34));

      // The bin spans 37.3 to 38.3, inside the gap between the table ending at 36 and the one
      // starting at 40. Later gaps hold taller obstacles in turn: bins 1 high, wheelie bins 1.4,
      // phone boxes 2, then the car at 2.25.
      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 37.3f));

      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 40));

      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 43.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 46));

      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 49.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 52));

      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 55.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 58));

      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 61.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 64));

      _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 67.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 70));

      _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 73.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 76));
      
      _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 79.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 82));

      _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 85.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 88));

      _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 91.3f));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 94));

      // The car, 6 wide, covers 97.3 to 103.3, past the last table ending at 96.
      _obstacles.Add(new RandomObstacle(ObstacleType.Car, 97.3f));
    }

    #region Properties

    /// <summary>
    /// Returns the same list on every read.
    /// </summary>
    public override IEnumerable<Actor> Obstacles { get { return _obstacles; } }


    public override string Name { get { return "Tabletops"; } }

    #endregion Properties
  }
}
