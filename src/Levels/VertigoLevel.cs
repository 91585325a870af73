/*
 * Lays out a fixed course of buildings, a pipe and ground-level obstacles, and places the player
 * at (3, 13).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Actors;

namespace ChalkboardParkour.Levels {
  public class VertigoLevel : Level {
    private List<Actor> _obstacles = new List<Actor>();

    public VertigoLevel() {
      // Start
      Building building;
      // Building arguments are the x position, the width, the floor count and whether it has
      // balconies.
      _obstacles.Add(building = new Building(4, 8, 4, false));

      _obstacles.Add(building = new Building(19, 22, 3, false));

      // jumpable to the center tower
      _obstacles.Add(building = new Building(35.5f, 11, 4, false));

      // pipe-step
      _obstacles.Add(building = new Building(43.25f, 4.5f, 3, false));
      // 43.25 plus a width of 4.5 equals 47.75, this building's x, so the two pipe-step widths
      // meet.
      _obstacles.Add(building = new Building(47.75f, 4.5f, 1, false));


      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 59));
      _obstacles.Add(new RandomObstacle(ObstacleType.WheelieBin, 61));

      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 69));
      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 70));

      _obstacles.Add(new RandomObstacle(ObstacleType.Table, 75));
      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 77));
      _obstacles.Add(new RandomObstacle(ObstacleType.Bin, 78));

      // tower that you need pipelines to escape
      _obstacles.Add(building = new Building(85, 4, 4, false));
      // The Pipe is given the four-floor building at x = 85 that was added just before it.
      _obstacles.Add(new Pipe(building));
  
      // The fourth argument, true, turns balconies on. The other two arguments are passed as
      // shown.
      _obstacles.Add(new Building(89, 4, 6,
                          true, false, new int[] { 0, 1, 2, 3, 4 }));

      _obstacles.Add(new RandomObstacle(ObstacleType.PhoneBox, 100.5f));

      _obstacles.Add(new Building(104.5f, 6, 6, 
                                  true, false, new int[] { 0 }));

      _obstacles.Add(new Building(114.5f, 4, 6, true, false, new int[] { 3, 4, 5}));
    }


    #region Properties

    /// <summary>
    /// Each read builds a new Player at (3, 13) rather than returning a stored one.
    /// </summary>
    public override Player Player { get { return new Player(new Vector2(3, 13));} }

    public override IEnumerable<Actor> Obstacles { get { return _obstacles; } }


    public override string Name { get { return "Vertigo"; } }

    #endregion Properties
  }
}
