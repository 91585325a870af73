/*
 * Checks single moves by driving a level's PlayState directly instead of through the game loop.
 * Load enters the state and holds until the countdown ends. Hold calls Update with a fixed step,
 * and each frame it first copies the current keyboard state into the previous one, so InputState
 * can tell a key held now from one held the frame before. Tap is one such frame. The tests then
 * check states, velocities and positions, within 0.01, for climbing, hanging, dynos, mounting,
 * jumps off balconies and vaults.
 */
using System;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;
using ChalkboardParkour.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChalkboardParkour.Tests
{
    /// <summary>
    /// The moves the levels rest on, stepped frame by frame through a level's PlayState and the
    /// real InputState, whose keyboard state is set as if the keys were held.
    /// </summary>
    [Collection("game")]
    public class RuleTests
    {
        /// <summary>
        /// A fixed step of 20 ms, so 50 frames are one second of game time.
        /// </summary>
        private const float Dt = 1 / 50f;
        private readonly GameFixture _game;
        /// <summary>
        /// An InputState of its own whose keyboard states are set by reflection, not read from the
        /// keyboard.
        /// </summary>
        private readonly InputState _input = new InputState();
        private PlayState _play;
        private Scene _scene;

        public RuleTests(GameFixture game)
        {
            _game = game;
        }

        private Vector2 At { get { return _scene.Player.Position; } }
        private PlayerState State { get { return _scene.Player.PlayerState; } }

        private void Load(ILevel level)
        {
            _game.Do(() =>
            {
                _play = new PlayState(level);
                _play.Enter();
                _scene = GameFixture.Field<Scene>(_play, "_scene");
            });
            Hold(300, () => !_scene.InCountdown);
        }

        /// <summary>Steps with the keys held until done() is true; false if it never was.</summary>
        private bool Hold(int frames, Func<bool> done, params Keys[] keys)
        {
            bool reached = false;
            _game.Do(() =>
            {
                // done is checked before each step, so a condition that already holds takes no
                // frames. After the last allowed step it is not checked again, so Hold returns
                // false if only that step met it.
                for (int i = 0; i < frames && !(reached = done()); i++)
                {
                    GameFixture.SetField(_input, "_previousState", GameFixture.Field<KeyboardState>(_input, "_currentState"));
                    GameFixture.SetField(_input, "_currentState", new KeyboardState(keys));
                    _play.Update(Dt, _input);
                }
            });
            return reached;
        }

        private void Tap(params Keys[] keys)
        {
            // done is always false, so exactly one step runs.
            Hold(1, () => false, keys);
        }

        private static void Near(Vector2 expected, Vector2 actual)
        {
            Assert.True(Vector2.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void APipeIsClimbedToABalconyThenADynoReachesTheRoofAndMountingStandsOnIt()
        {
            // A building 7.5..12.5 wide and 4.8 tall, one balcony at 2.6, its pipe on the left wall.
            Load(new TutorialLevelClimb());
            Assert.True(Hold(200, () => State is ClimbingState, Keys.Right));
            Tap(Keys.Up);
            // Up on the pipe climbs straight up at ClimbingState.MaxSpeed.
            Assert.Equal(new Vector2(0, ClimbingState.MaxSpeed), _scene.Player.Velocity);

            Assert.True(Hold(100, () => State is HangingState, Keys.Up));
            // The climb ends hanging from the balcony at 2.6, with the runner 0.9 below it.
            Near(new Vector2(7.1f, 1.7f), At);
            Tap(Keys.LeftControl);
            Assert.Equal(AirborneStateSource.Dyno, Assert.IsType<AirborneState>(State).Source);
            // Control from a hang is a dyno, straight up at 11.
            Assert.Equal(new Vector2(0, 11), _scene.Player.Velocity);

            Assert.True(Hold(100, () => State is HangingState));
            Near(new Vector2(7.1f, 3.9f), At);
            Tap(Keys.LeftControl);
            Assert.IsType<MountingState>(State);
            Assert.True(Hold(50, () => State is GroundedState));
            // Mounting stands the runner on the roof: the top at 4.8 plus the 0.9 it stands above
            // its feet.
            Near(new Vector2(7.9f, 5.7f), At);
            // Ten more frames check that it stays grounded.
            Hold(10, () => false);
            Assert.IsType<GroundedState>(State);
        }

        [Fact]
        public void AHangIsLetGoOrJumpedOffAwayFromTheWallOntoTheFacingBuilding()
        {
            // Two buildings with an open ground floor (18.5..21.5 the second), then one at 25.5..28.5
            // whose balconies are at 2.6 and 5.0.
            Load(new TutorialLevelBalconyJump());
            Hold(300, () => false, Keys.Right);
            // Three hundred frames of Right stop the runner at 25.1, which is 0.4 short of the
            // last building's wall at 25.5.
            Near(new Vector2(25.1f, 0.9f), At);
            Assert.IsType<GroundedState>(State);

            Tap(Keys.Space);
            Assert.True(Hold(50, () => State is HangingState));
            // A jump from the ground catches the balcony at 2.6.
            Near(new Vector2(25.1f, 1.7f), At);
            // Down lets go, and the runner falls back to the ground.
            Tap(Keys.Down);
            Assert.IsType<AirborneState>(State);
            Assert.True(Hold(50, () => State is GroundedState));

            Tap(Keys.Space);
            Hold(50, () => State is HangingState);
            // A dyno from the lower hang reaches the balcony at 5.0 and hangs at 4.1.
            Tap(Keys.LeftControl);
            Assert.True(Hold(50, () => State is HangingState));
            Near(new Vector2(25.1f, 4.1f), At);
            Tap(Keys.Left, Keys.Space);
            // Left with Space jumps away from the wall, at -3 sideways and 8 up.
            Assert.Equal(new Vector2(-3, 8), _scene.Player.Velocity);
            Assert.True(Hold(100, () => !(State is AirborneState), Keys.Left));
            Assert.IsType<HangingState>(State);
            // The runner catches the facing building at 21.9, which is 0.4 right of its edge at
            // 21.5, and now faces left.
            Near(new Vector2(21.9f, 4.1f), At);
            Assert.Equal(-1, _scene.Player.Direction);
        }

        [Fact]
        public void AVaultLiftsOnlyNearAnObstacleAndOncePerJumpAndLandsOnTheCar()
        {
            // A car 10..16 wide and 2.25 tall.
            Load(new TutorialLevelVault());
            Hold(100, () => At.X > 4, Keys.Right);
            Tap(Keys.Right, Keys.Space);
            Tap(Keys.Right);
            float rising = _scene.Player.Velocity.Y;
            Tap(Keys.Right, Keys.LeftControl);
            // Far from the car, Control in the air gives no lift, so the speed upward keeps
            // falling.
            Assert.True(_scene.Player.Velocity.Y < rising);
            Assert.True(Hold(100, () => State is GroundedState, Keys.Right));

            // Three units before the car only the ray from head height reaches it.
            Load(new TutorialLevelVault());
            Hold(100, () => At.X > 6.4f, Keys.Right);
            Tap(Keys.Right, Keys.Space);
            Tap(Keys.Right);
            rising = _scene.Player.Velocity.Y;
            Tap(Keys.Right, Keys.LeftControl);
            // Near the car, Control adds more than 3 to the speed upward.
            Assert.True(_scene.Player.Velocity.Y > rising + 3);
            rising = _scene.Player.Velocity.Y;
            Tap(Keys.Right);
            Tap(Keys.Right, Keys.LeftControl);
            // A second Control in the same jump gives no further lift.
            Assert.True(_scene.Player.Velocity.Y < rising);

            Assert.True(Hold(100, () => State is GroundedState, Keys.Right));
            // The runner lands on top of the car, at 2.25 plus 0.9.
            Assert.Equal(2.25f + 0.9f, At.Y, 2);
            Assert.InRange(At.X, 10, 16);
        }
    }
}
