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
			// Tick count is truncated to int, so the seed changes each run but may be negative.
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

			// The first ten units are kept clear for the start, and the loop variable is advanced
			// past each obstacle plus a gap.
			for (int i = 10; i < 150; i++)
			{
				// Each unit has a 40% chance to start an obstacle; of those, one in three is a
				// random obstacle and the rest are buildings.
				if (random.Next() % 10 < 4)
				{
					if (random.Next() % 3 == 0)
					{
						var random_obstacle = new RandomObstacle(i);
						_obstacles.Add(random_obstacle);
						i += (int)(random_obstacle.Size.X + 0.5f) + 7;
					}
					else
					{
						//flip a coin
						bool hasPipe = random.Next() % 2 == 0;

						// Buildings get 3 to 5 units and one of four designs.
						var randomUnitCount = random.Next() % 3 + 3;
						var randomUnitDesign = random.Next() % 4;
						// A building gets a pipe or not, never both of whatever the flag toggles.
						var building = new Building(i, randomUnitCount, randomUnitDesign, !hasPipe);
						_obstacles.Add(building);

						if (hasPipe)
						{
							_obstacles.Add(new Pipe(building));
						}

						i += (int)building.Size.X + 2;
					}
				}
			}
		}
	}
}
