/*
 * Drives whole levels through the running game, which the fixture steps frame by frame with held
 * keys, and reads private fields by reflection. Play starts a level through a LoadingState, as
 * level select does, and returns the PlayState's scene once its countdown has ended. RunToTheFlag
 * then steers the runner with a simple jump-and-hands rule until the scene reports it finished.
 * The tests check the countdown, scoring, saved best scores, the debug and reset keys, the order
 * of the tutorial stages and the random course. Every class in the "game" collection shares one
 * game, so each test gets there by loading a level or going back to the menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;
using ChalkboardParkour.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChalkboardParkour.Tests
{
    /// <summary>Levels played through the running game with held keys.</summary>
    [Collection("game")]
    public class PlayTests
    {
        /// <summary>
        /// The shared game that xUnit hands to the constructor.
        /// </summary>
        private readonly GameFixture _game;

        public PlayTests(GameFixture game)
        {
            _game = game;
        }

        /// <summary>Loads the level as level select does and waits out the countdown.</summary>
        private Scene Play(ILevel level, List<int> countdownStages = null)
        {
            PlayState play = null;
            // The PlayState is assigned inside the lambda so that the lines below can read it once
            // Do has returned.
            _game.Do(() => _game.Game.ChangeState(new LoadingState(play = new PlayState(level))));
            // _scene is private, so it is read by reflection; it is the object the frames below
            // update.
            var scene = GameFixture.Field<Scene>(play, "_scene");
            // Waits up to 400 frames for the play state to be on top with its countdown over.
            // While the play state is on top, each countdown stage is recorded once, in the order
            // it first appears.
            _game.Frames(400, () =>
            {
                if (countdownStages != null && _game.Top == play && !countdownStages.Contains(scene.CountdownStage))
                    countdownStages.Add(scene.CountdownStage);
                return _game.Top == play && !scene.InCountdown;
            });
            return scene;
        }

        /// <summary>
        /// Holds Right, jumps when an obstacle is close ahead and uses hands two frames later when
        /// it is taller than a jump, until the flag is passed.
        /// </summary>
        private void RunToTheFlag(Scene scene, List<int> scores = null)
        {
            var obstacles = scene.Level.Obstacles.ToList();
            // Starts far enough back that the jump cooldown below never blocks the first frames.
            int jumpedAt = -10;
            // Gives up after 1500 frames, so a stuck run fails the assert below instead of looping
            // forever.
            for (int frame = 0; frame < 1500 && !scene.Finished; frame++)
            {
                var keys = new List<Keys> { Keys.Right };
                Vector2 at = scene.Player.Position;
                // An obstacle counts as ahead while Position.X plus half its width is past a point
                // 0.4 behind the runner, and the ahead obstacle with the smallest X is the next
                // one. For example, a runner at 9.0 still counts an obstacle at 8 that is 2 wide,
                // because 9 > 8.6.
                Actor next = obstacles.Where(o => o.Position.X + o.Size.X / 2 > at.X - 0.4f).OrderBy(o => o.Position.X).FirstOrDefault();
                // Jumps only from the ground, and only more than three frames after the last jump,
                // when the gap from 0.4 ahead of the runner to the obstacle's lower-left corner is
                // under 1.8. A runner at 8.0 with a car starting at 10 gives 10 - 8.4 = 1.6, so
                // Space is added.
                if (next != null && scene.Player.PlayerState is GroundedState && frame - jumpedAt > 3 &&
                    next.LowerLeft.X - (at.X + 0.4f) < 1.8f)
                {
                    keys.Add(Keys.Space);
                    jumpedAt = frame;
                }
                // Two frames after a jump, Left Control is added for any obstacle taller than 1.5;
                // next has been recomputed for this frame.
                if (frame == jumpedAt + 2 && next.Size.Y > 1.5f) keys.Add(Keys.LeftControl);
                _game.Frames(1, keys.ToArray());
                // Records the score after every frame, so the differences between neighbours are
                // the gains per frame.
                if (scores != null) scores.Add(scene.Player.Score);
            }
            Assert.True(scene.Finished);
        }

        [Fact]
        public void HurdleCountsDownThenIsRunToTheFlagForPointsAndTheResultReturnsToTheMenu()
        {
            var stages = new List<int>();
            Scene scene = Play(new HurdleLevel(), stages);
            // The countdown must pass through every stage from 4 to 0, in that order.
            Assert.Equal(new[] { 4, 3, 2, 1, 0 }, stages);

            // Forty frames of running earn points. The 150 frames without keys that follow must
            // lower the score.
            _game.Frames(40, Keys.Right);
            int running = scene.Player.Score;
            Assert.True(running > 0);
            _game.Frames(150);
            Assert.True(scene.Player.Score < running);

            var scores = new List<int>();
            RunToTheFlag(scene, scores);
            // Finish is an X coordinate, and the runner must end past it.
            Assert.True(scene.Player.Position.X > scene.Level.Finish);
            // Landing after a jump pays for the distance covered in the air at once.
            Assert.Contains(scores.Zip(scores.Skip(1), (a, b) => b - a), gain => gain > 100);

            // Enter on the finished run goes back to the menu.
            _game.Press(Keys.Enter);
            _game.Frames(100, () => _game.Top is MenuState);
            Assert.IsType<MenuState>(_game.Top);
        }

        [Fact]
        public void AFinishedRunIsKeptAsTheBestOnlyWhenItBeatsIt()
        {
            // The save file under the fixture's data folder; its raw text is checked below.
            string saved = Path.Combine(_game.DataFolder, "ChalkboardParkour", "HighScores.sav");
            // Sets and saves a best score above anything a run reaches, so the first run must
            // leave it in place.
            _game.Do(() => { HighScores.Instance.TopScores["Hurdle"] = 1000000; HighScores.Instance.Save(); });
            RunToTheFlag(Play(new HurdleLevel()));
            _game.Press(Keys.Enter);
            Assert.Equal(1000000, HighScores.Instance.GetTopScoreForLevel("Hurdle"));

            // Lowers the best to 1 in memory only, so the next run beats it and the file is
            // written again.
            _game.Do(() => HighScores.Instance.TopScores["Hurdle"] = 1);
            Scene scene = Play(new HurdleLevel());
            RunToTheFlag(scene);
            int score = scene.Player.Score;
            _game.Press(Keys.Enter);
            Assert.Equal(score, HighScores.Instance.GetTopScoreForLevel("Hurdle"));
            // The saved text must hold the level name, a bar, the score and then '>'.
            Assert.Contains("Hurdle|" + score + ">", File.ReadAllText(saved));

            // Read back as at the next start, and shown on level select.
            _game.Do(() =>
            {
                // Clearing the scores and the loaded flag means that the best shown on level
                // select can only come back from the saved file.
                HighScores.Instance.TopScores.Clear();
                GameFixture.SetField(_game.Game, "_haveLoadedSettings", false);
            });
            _game.ToMenu();
            _game.Press(Keys.Enter);
            var levels = GameFixture.Field<List<LevelSelectionState.LevelInfo>>(_game.Top, "_levelInfos");
            // Hurdle is the first entry on level select.
            Assert.Equal(score, levels[0].HighScore);
        }

        [Fact]
        public void DTogglesThePhysicsShapesF2PutsTheRunnerBackAndEscapeLeavesForTheMenu()
        {
            Scene scene = Play(new HurdleLevel());
            _game.Frames(60, Keys.Right);
            // Each press of D flips the scene's debug mode.
            _game.Press(Keys.D);
            Assert.True(scene.DebugMode);
            _game.Press(Keys.D);
            Assert.False(scene.DebugMode);

            // F2 puts the runner back at (1, 0.9) and stops it.
            _game.Frames(1, Keys.F2);
            Assert.Equal(new Vector2(1, 0.9f), scene.Player.Position);
            Assert.Equal(Vector2.Zero, scene.Player.Velocity);

            _game.Frames(1);
            _game.Press(Keys.Escape);
            _game.Frames(100, () => _game.Top is MenuState);
            Assert.IsType<MenuState>(_game.Top);
        }

        [Fact]
        public void TutorialStagesComeInOrderEachWithMessageThenTipAndTheMenuFollowsTheLast()
        {
            var order = new[]
            {
                typeof(TutorialLevelRun), typeof(TutorialLevelJump), typeof(TutorialLevelVault), typeof(TutorialLevelGrabAndMount),
                typeof(TutorialLevelClimb), typeof(TutorialLevelDyno), typeof(TutorialLevelBalconyJump), typeof(TutorialLevelRecap)
            };
            // Up and then Enter on the main menu open the tutorial.
            _game.ToMenu();
            _game.Press(Keys.Up);
            _game.Press(Keys.Enter);
            _game.Frames(100, () => _game.Top is TutorialState);
            var tutorial = Assert.IsType<TutorialState>(_game.Top);

            foreach (var stage in order)
            {
                var scene = GameFixture.Field<Scene>(tutorial, "_scene");
                Assert.IsType(stage, scene.Level);
                var level = (TutorialLevel)scene.Level;
                // A stage starts with its message shown and not yet dismissed.
                Assert.False(tutorial.MessageDismissed);
                Assert.Equal(level.Message, tutorial.CurrentMessage);
                _game.Frames(5, Keys.Right);
                // Every stage puts the runner at (3, 0.9), and holding Right while the message is
                // up leaves it there.
                Assert.Equal(new Vector2(3, 0.9f), scene.Player.Position);

                _game.Press(Keys.Space);
                // Space dismisses the message and brings up the stage's tip.
                Assert.True(tutorial.MessageDismissed);
                Assert.Equal(level.Tip, tutorial.CurrentTip);
                // Put the runner at the flag, as if the stage had been run.
                _game.Do(() => scene.Player.Body.Position = new Vector2(scene.Level.Finish + 0.5f, 0.9f));
                // A few frames let the stage see the finish and move to the next stage, or to the
                // menu after the last one.
                _game.Frames(3);
            }

            _game.Frames(100, () => _game.Top is MenuState);
            Assert.IsType<MenuState>(_game.Top);
        }

        [Fact]
        public void RandomIsANewCourseEachTimeItIsChosen()
        {
            var courses = new List<RandomLevel>();
            for (int visit = 0; visit < 2; visit++)
            {
                _game.ToMenu();
                _game.Press(Keys.Enter);
                var levels = GameFixture.Field<List<LevelSelectionState.LevelInfo>>(_game.Top, "_levelInfos");
                // The fifth entry on level select is the random course, and it is collected on
                // each visit.
                courses.Add(Assert.IsType<RandomLevel>(levels[4].Level));
                _game.Press(Keys.Escape);
            }

            // The two visits must differ both in seed and in obstacle positions.
            Assert.NotEqual(courses[0].Seed, courses[1].Seed);
            Assert.NotEqual(courses[0].Obstacles.Select(o => o.Position), courses[1].Obstacles.Select(o => o.Position));
        }
    }
}
