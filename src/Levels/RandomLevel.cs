/*
 * Builds a level from a seed by walking X positions 10 to 149 and sometimes placing a random
 * obstacle or a building, then skipping past it. The same seed gives the same layout; the
 * parameterless constructor seeds from the clock's ticks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Framework;

namespace ChalkboardParkour.Levels
{
	public class RandomLevel : Level
	{
		private Player _player;
		public int Seed { get; private set; }

		private List<Actor> _obstacles = new List<Actor>();

		public override Player Player
		{
			get { return _player; }
		}

		public override IEnumerable<Actor> Obstacles
		{
			get { return _obstacles; }
		}

		public override string Name
		{
			get { return "Random"; }
		}

		public RandomLevel()
		{
			Initialize((int)DateTime.Now.Ticks);
		}

		public RandomLevel(int seed)
		{
			Initialize(seed);
		}

		private void Initialize(int seed)
		{
			_player = new Player(new Vector2(1, 0.9f));
			Seed = seed;
			Random random = new Random(Seed);

			for (int i = 10; i < 150; i++)
			{
				// Each position has about a 40% chance of placing something, and one third of
				// placements are random obstacles.
				if (random.Next() % 10 < 4)
				{
					if (random.Next() % 3 == 0)
					{
						var randomObstacle = new RandomObstacle(i);
						_obstacles.Add(randomObstacle);
						// The skip is the rounded width plus 7, plus the loop's own step. Example:
						// width 2.4 at i 20 sets i to 29, so the next position checked is 30.
						i += (int)(randomObstacle.Size.X + 0.5f) + 7;
					}
					else
					{
						//flip a coin
						bool hasPipe = random.Next() % 2 == 0;

						// Buildings are 3 to 5 units wide with 0 to 3 floors.
						var randomWidth = random.Next() % 3 + 3;
						var randomNumFloors = random.Next() % 4;
						// A building gets either a pipe or balconies, never both.
						var building = new Building(i, randomWidth, randomNumFloors, !hasPipe);
						_obstacles.Add(building);

						if (hasPipe)
						{
							_obstacles.Add(new Pipe(building));
						}

						// Example: a building of width 4 at 40 moves the next position checked to
						// 47.
						i += (int)building.Size.X + 2;
					}
				}
			}
		}
	}
}
