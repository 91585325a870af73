/*
 * Base behaviour for the player's states. Each state holds the Player it drives. OnCollide can
 * move the player into a climbing or grounded state through Player.TransitionToState.
 * TimedPlayerState adds a clock: its sealed Update counts the frame time and then calls Step,
 * where subclasses put their per-frame work.
 */
namespace ChalkboardParkour.Actors.PlayerStates
{
    using System;
    using FarseerPhysics.Dynamics;
    using Managers;
    using Microsoft.Xna.Framework;

    public abstract class PlayerState
    {
        protected readonly Player Player;

        private PlayerState()
        { }

        protected PlayerState(Player player)
            : this()
        {
            Player = player;
        }

        public virtual void Update(float deltaT, InputState inputState)
        {
            
        }

        public virtual bool OnCollide(Fixture playerFixture, Fixture otherFixture, Vector2 normal)
        {
            var categories = otherFixture.CollisionFilter.CollisionCategories;
            // Climbing starts only when Direction is 1. The other fixture's UserData must be an
            // IClimbable, or the cast throws.
            if(categories.HasFlag(ChalkboardParkourCategory.Climbable) && Player.Direction == 1)
            {
                Player.TransitionToState(new ClimbingState(Player, (IClimbable)otherFixture.UserData));
                return false; // Stop the collision, don't try and collide with the building
            }
            // Landing counts only when the contact normal is mostly vertical. For example, (0.2,
            // -0.9) qualifies, but a side hit like (1, 0) does not.
            if (Math.Abs(normal.Y) > Math.Abs(normal.X))
            {
                if (otherFixture.CollisionFilter.CollisionCategories.HasFlag(ChalkboardParkourCategory.Ground) || 
                    otherFixture.CollisionFilter.CollisionCategories.HasFlag(ChalkboardParkourCategory.Building) ||
                    otherFixture.CollisionFilter.CollisionCategories.HasFlag(ChalkboardParkourCategory.Obstacle))
                {
                    Player.TransitionToState(new GroundedState(Player));
                    return true;
                }                
            }

            return true;
        }

        public virtual void EnterState()
        {
            
        }

        public virtual void ExitState()
        {
            
        }
    }

    public abstract class TimedPlayerState : PlayerState
    {
        protected float ElapsedTime { get; private set; }
        /// <summary>
        /// This is not clamped: with TotalTime 0.5, an ElapsedTime of 0.75 gives 1.5.
        /// </summary>
        protected float NormalizedElapsedTime
        {
            get
            {
                return ElapsedTime/TotalTime;
            }
        }


        protected TimedPlayerState(Player player) : base(player)
        {
            ElapsedTime = 0f;
        }

        public sealed override void Update(float dt, InputState inputState)
        {
            // Time is added before Step runs, so Step already sees this frame counted.
            ElapsedTime += dt;
            Step(dt, inputState);
        }

        protected abstract float TotalTime { get; }

        public abstract void Step(float deltaT, InputState inputState);
    }
}
