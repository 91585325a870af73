/*
 * Builds a static, frictionless box obstacle of one of five types. The type, chosen at random or
 * given, sets its size and sprite path. The box is placed so its left edge is at xPosition and its
 * bottom rests on y = 0. Each fixture collides only with the player category and carries the
 * obstacle as UserData, so player collision code can identify what it hit.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors {
  internal class RandomObstacle : Actor, IVaultable, IMountableOrVaultable {
    private ObstacleType _obstacleType;
    private string _spriteName;
    private Vector2 _size;
    private Vector2 _apexPoint;
    private Vector2 _initialPosition;


    public RandomObstacle(float xPosition) {
      // Next(5) returns 0 to 4, and each value maps to exactly one of the five types below.
      int rand = MathUtils.Random.Next(5);

      switch (rand) {
        case 0:
          _obstacleType = ObstacleType.Bin;
          break;

        case 1:
          _obstacleType = ObstacleType.Car;
          break;

        case 2:
          _obstacleType = ObstacleType.PhoneBox;
          break;

        case 3:
          _obstacleType = ObstacleType.Table;
          break;
          
        case 4:
          _obstacleType = ObstacleType.WheelieBin;
          break;
      }

      Initialize(xPosition);
    }


    public RandomObstacle(ObstacleType obstacleType, float xPosition) {
      _obstacleType = obstacleType;

      Initialize(xPosition);
    }

    
    /// <summary>
    /// Chains to the two-argument constructor, so Initialize has already run when ReverseDirection
    /// is set.
    /// </summary>
    public RandomObstacle(ObstacleType obstacleType, float xPosition, bool reverseDirection) : this (obstacleType, xPosition) {
      ReverseDirection = reverseDirection;
    }


    public void Initialize(float xPosition) {
    // A type not listed here leaves _size at zero and _spriteName null.
    switch (_obstacleType) {
      case ObstacleType.Bin:
        _size = new Vector2(1, 1);
        _spriteName = "Game/Obstacles/bin1";
        break;
      
      case ObstacleType.Car:
        _size = new Vector2(6, 2.25f);
        _spriteName = "Game/Obstacles/car1";
        break;
      
      case ObstacleType.PhoneBox: 
        _size = new Vector2(1, 2);
        _spriteName = "Game/Obstacles/phonebox1";
        break;

      case ObstacleType.Table:
        _size = new Vector2(2, 1);
        _spriteName = "Game/Obstacles/table1";
        break;

      case ObstacleType.WheelieBin:
        _size = new Vector2(0.7f, 1.4f);
        _spriteName = "Game/Obstacles/wheeliebin1";
        break;
    }

      // The centre is used as the position. A Car at x = 10 with size (6, 2.25) centres at (13,
      // 1.125).
      _initialPosition = new Vector2(xPosition + _size.X / 2, _size.Y / 2);
      // Relative to the bottom-left corner, (0, height) is the top-left corner.
      _apexPoint = new Vector2(0, _size.Y);
    }


    #region Properties

    protected override string SpriteName { get { return _spriteName; } }


    public override Vector2 Size { get { return _size; } }


    public override Vector2 Position {
      // Body is null until Create runs, so the precomputed centre is reported until then.
      get { if (Body != null) return Body.Position;
            return _initialPosition; }
    }

  
    /// Position of apex point relative to bottom left corner.
    public Vector2 LocalApexPoint {
      get { return _apexPoint; } 
    }

    #endregion Properties

    #region Public methods

    #region Methods: Actor

    public override void Create() {
      base.Create();
      CreatePolygonFixture(1f);

      Body.BodyType = BodyType.Static;
      Body.Position = _initialPosition;


      foreach (Fixture f in Body.FixtureList) {
        f.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Obstacle;
        f.CollisionFilter.CollidesWith = ChalkboardParkourCategory.Player;
        // With zero friction, contact with the obstacle produces no friction force on the player.
        f.Friction = 0f;

        // The player really wants to know what this fixture is that it's colliding with.
        f.UserData = this;
      }
    }

    #endregion Methods: Actor

    #endregion Public methods
  }
}
