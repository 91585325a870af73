/*
 * Models the runner as a physics body whose behaviour is handed to a swappable PlayerState, with a
 * renderer and a sound manager kept in step through TransitionToState. Load must run before any
 * transition or Update, because it creates the renderer and sound manager. Create builds the
 * capsule body, its contact filters and two hand fixtures, and sends every contact through
 * ProcessCollision to the current state. Each Update advances the state, the renderer and the
 * sounds, tracks facing and farthest x, and drains the score.
 */
using System;
using ChalkboardParkour.Actors.PlayerRender;
using ChalkboardParkour.Actors.PlayerSounds;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Managers;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision.Shapes;

namespace ChalkboardParkour.Actors
{
    public class Player : Actor
    {
        private PlayerState _playerState;
        private float _score;
        private PlayerRenderer _renderer;
        private PlayerSoundManager _soundManager;

        public PlayerState PlayerState { get { return _playerState; } }

        public int Score { get { return (int)_score; } } 

        public float FarthestDistance { get; private set; }

        public void TransitionToState(PlayerState newState)
        {
            // The old state exits before the new one enters, and both listeners are told only once
            // the new state is in place, so they read the new PlayerState.
            _playerState.ExitState();
            _playerState = newState;
            _playerState.EnterState();
            _renderer.NotifyStateChanged();
            _soundManager.NotifyStateChanged();
        }

        public const float MovementAccelerationFactor = 40;

        public const float MaxVelocity = 12;

        public Player(Vector2 position)
        {
            _playerState = new GroundedState(this);
            _initialPosition = position;
            this.Direction = 1;
        }

        public Vector2 FootPosition
        {
            get
            {
                // The feet are half the height below the body centre.
                return Body.Position - Size * Vector2.UnitY / 2;
            }
        }

        private Vector2 _initialPosition;

        protected override string SpriteName
        {
            get { return "Game/player"; }
        }

        private static Vector2 _size = new Vector2(0.8f, 1.8f);
        public override Vector2 Size
        {
            get
            {
                return _size;
            }
        }
        public override float Z { get { return 0.9f; } }

        public void AddScore(int n)
        {
            _score += n;
        }

        public override void Create()
        {
            base.Create();
            CreateCapsuleFixtures(1);
            Body.BodyType = BodyType.Dynamic;
            Body.Position = _initialPosition;
            Body.FixedRotation = true;
            Body.SleepingAllowed = false;

            // This loop covers only the capsule fixtures; the hand fixtures are added after it and
            // set their own filters.
            foreach (var fixture in Body.FixtureList)
            {
                fixture.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Player;
                fixture.CollisionFilter.CollidesWith =
                    ChalkboardParkourCategory.Ground |
                    ChalkboardParkourCategory.Building |
                    ChalkboardParkourCategory.Obstacle |
                    ChalkboardParkourCategory.Sign;
                fixture.Restitution = 0;
                fixture.Friction = 0;

                fixture.OnCollision = this.ProcessCollision;
            }

            CreateHandSensor(false);
            CreateHandSensor(true);
        }

        private void CreateHandSensor(bool left)
        {
            int side = left ? -1 : 1;
            // CreateRectangle takes half extents: with Size (0.8, 1.8) each hand is 0.4 wide and
            // 0.9 tall, centred 0.4 left or right of centre and 0.45 above it, with density 1.
            Shape hand = new PolygonShape(PolygonTools.CreateRectangle(0.2f, Size.Y / 4.0f, new Vector2(side*Size.X / 2.0f, Size.Y / 4.0f), 0), 1);
            var handHold = Body.CreateFixture(hand, this);
            handHold.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.PlayerHandSensor;
            handHold.CollisionFilter.CollidesWith = ChalkboardParkourCategory.MountPoint | ChalkboardParkourCategory.Climbable;
            handHold.OnCollision = this.ProcessCollision;
        }

        public Vector2 VaultPivotPoint { get { return new Vector2(0, -0.3f); } }
        
        public override void Destroy()
        {
            base.Destroy();
            _playerState = null;
            _soundManager.Unload();
        }

        public override void Load()
        {
            base.Load();
            _renderer = new PlayerRenderer(this);
            _renderer.Load();
            _soundManager = new PlayerSoundManager(this);
            _soundManager.Load();
        }

        public bool ProcessCollision(Fixture playerFixture, Fixture otherFixture, Contact c)
        {
            bool result = PlayerState.OnCollide(playerFixture, otherFixture, c.Manifold.LocalNormal);
            if (result)
            {
                return true;
            }
            // In Farseer, returning false from OnCollision disables the contact, so unless the
            // state claims it, only fixtures whose UserData is the PhysicsManager physically stop
            // the player.
            return otherFixture.UserData is PhysicsManager;
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);
           
            PlayerState.Update(dt, state);
            
            _renderer.Update(dt);
            _soundManager.Update(dt);

            UpdateDirection();
            if (Position.X > FarthestDistance)
            {
                FarthestDistance = Position.X;
            }
            // The score drains at 60 per second and stops at zero, e.g. 100 points last about 1.67
            // seconds.
            _score = Math.Max(0, _score - 60 * dt);
        }
        
        public override void Draw(BasicEffect effect)
        {
            _renderer.Draw(effect);
        }

        // 1 for right, -1 for left
        public int Direction { get; set; }

        private void UpdateDirection()
        {
            const float epsilon = 0.001f;
            // Speed as a fraction of MaxVelocity; at or below 0.001 (0.012 units per second)
            // Direction keeps its last value, so a stopped player keeps facing the same way.
            float velocityX = Math.Abs(Velocity.X) / MaxVelocity;
            if (velocityX > epsilon)
            {
                Direction = Math.Sign(Velocity.X);
            }
        }

        public float GetClosestDistanceBetween(Actor other)
        {
            float direction = Direction;
            // Gap from the player's leading edge to the other actor's near edge when that actor
            // lies ahead: facing right at x 0 with width 0.8, an actor at x 3 with width 2 gives
            // |3 - 1 - 0.4| = 1.6.
            return Math.Abs(other.Position.X - direction * other.Size.X / 2 - (Position.X + direction * Size.X/2));
        }

        public bool IsNearGround()
        {
            // The body reaches 0.9 below its centre, so this ray starts 0.01 above the feet and
            // ends 0.04 below them; the filter skips the player's own body and all sensors.
            var origin = Position - new Vector2(0, 0.89f);
            var translation = new Vector2(0, -.05f);
            Fixture fix = Singleton<PhysicsManager>.Instance.RayCastForClosest(origin, translation, f =>
            {
                return f.Body != Body && !f.IsSensor;
            });
            if (fix != null)
            {
                return true;
            }
            // The side rays start one body width (0.8) to the right, and then to the left, of
            // centre and 0.69 below it, so they catch ground just past either edge.
            origin = Position - new Vector2(-Size.X, 0.89f - Size.X / 4);
            translation = new Vector2(0, -.05f);
            fix = Singleton<PhysicsManager>.Instance.RayCastForClosest(origin, translation, f =>
            {
                return f.Body != Body && !f.IsSensor;
            });
            if (fix != null)
            {
                return true;
            }
            origin = Position - new Vector2(Size.X, 0.89f - Size.X / 4);
            translation = new Vector2(0, -.05f);
            fix = Singleton<PhysicsManager>.Instance.RayCastForClosest(origin, translation, f =>
            {
                return f.Body != Body && !f.IsSensor;
            });
            if (fix != null)
            {
                return true;
            }
            return false;
        }

        public void ApplyMovementControls(InputState inputState, float coefficient)
        {
            // desired acceleration
            float dx = inputState.Dx;
            bool shouldBeMoving = dx != 0;
            float velocity = Body.LinearVelocity.X;
            // With no input the target is MaxVelocity and dx is 0, so accel equals coefficient.
            // Pushing against the motion gives more than coefficient, e.g. dx -1 at velocity 6
            // gives (12 + 6) / 12 = 1.5.
            float targetVelocity = shouldBeMoving ? Math.Abs(dx) * Player.MaxVelocity : Player.MaxVelocity;
            // Acceleration shrinks as velocity nears the target and is zero at or above it, e.g.
            // coefficient 1, dx 1, velocity 6 gives 0.5.
            float accel = coefficient * Math.Max(0, targetVelocity - velocity * dx) / targetVelocity;
            // With no input, dx takes the sign opposite to the velocity so the impulse brakes; a
            // body already at zero keeps dx 0 and gets no impulse.
            if (!shouldBeMoving)
            {
                if (velocity > 0)
                {
                    dx = -1;
                }
                else if (velocity < 0)
                    dx = 1;
            }
            // The impulse is accel times 40/60 in the direction of dx and does not scale with dt,
            // e.g. braking with coefficient 1 gives about 0.67.
            Body.ApplyLinearImpulse(new Vector2(accel * dx * MovementAccelerationFactor / 60, 0));
            if (!shouldBeMoving)
            {
                // Once idle speed falls below 0.5 it is set to exactly zero, which also stops
                // further braking impulses because dx then stays 0.
                if (Math.Abs(Body.LinearVelocity.X) < 0.5)
                {
                    Body.LinearVelocity = new Vector2(0, Body.LinearVelocity.Y);
                }
            }
        }
    }
}
