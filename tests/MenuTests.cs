/*
 * Drives the real game through its loading screen, main menu, level list, volume items and
 * tutorial by holding keys a frame at a time through the shared GameFixture. It checks results
 * through private fields read by reflection, through pixels read back from render targets and
 * through the save files on disk. Every test uses the one game of the "game" collection, so each
 * begins by putting a new loading or menu state on it. Tests that end the program call EndRunLoop
 * before reading settings.sav, and RestartReadingSaves makes the next loading screen read the
 * saves again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;
using ChalkboardParkour.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChalkboardParkour.Tests
{
    /// <summary>The start, the menu and the screens it leads to, driven with held keys.</summary>
    [Collection("game")]
    public class MenuTests
    {
        private readonly GameFixture _game;

        public MenuTests(GameFixture game)
        {
            _game = game;
        }

        /// <summary>
        /// The fixture points XDG_DATA_HOME at DataFolder, and the storage stub keeps each
        /// container as a folder under it, so the tests look for the game's ChalkboardParkour
        /// container here.
        /// </summary>
        private string SaveFolder { get { return Path.Combine(_game.DataFolder, "ChalkboardParkour"); } }

        /// <summary>
        /// Read on the game's thread, where the graphics context lives; comparing two reads shows
        /// whether a line of text was drawn differently.
        /// </summary>
        private Color[] Pixels(RenderTarget2D target)
        {
            var data = new Color[target.Width * target.Height];
            _game.Do(() => target.GetData(data));
            return data;
        }

        /// <summary>What MonoGame does when its run loop ends after Exit.</summary>
        private void EndRunLoop()
        {
            // Invokes MonoGame's non-public DoExiting by reflection because these tests step
            // single frames instead of running the loop; settings.sav is read only after this.
            _game.Do(() => typeof(Game).GetMethod("DoExiting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_game.Game, null));
        }

        private void RestartReadingSaves()
        {
            // Clearing this flag makes the next loading screen read settings.sav and
            // HighScores.sav again, instead of keeping the values already in memory.
            _game.Do(() => GameFixture.SetField(_game.Game, "_haveLoadedSettings", false));
        }

        [Fact]
        public void StartReadsTheSavesAndFillsTheLoadingBarBeforeTheMenu()
        {
            Directory.CreateDirectory(SaveFolder);
            // Master volume goes on the first line and music volume on the second, as the asserts
            // below check.
            File.WriteAllText(Path.Combine(SaveFolder, "settings.sav"), 0.25f + "\n" + 0.75f);
            File.WriteAllText(Path.Combine(SaveFolder, "HighScores.sav"), "Hurdle|1234>");
            RestartReadingSaves();
            _game.Do(() => _game.Game.ChangeState(new LoadingState(new MenuState())));

            var progress = new List<float>();
            // Progress is recorded only while the loading screen is still on top, so the frame
            // that swaps in the menu adds nothing; here four frames record 0, 0.2, 0.4 and 0.6.
            while (_game.Top is LoadingState)
            {
                _game.Frames(1);
                if (_game.Top is LoadingState) progress.Add(GameFixture.Field<float>(_game.Top, "_percentDone"));
            }

            var menu = Assert.IsType<MenuState>(_game.Top);
            Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f }, progress);
            Assert.Equal(0.25f, SoundManager.Instance.MasterVolume);
            Assert.Equal(0.75f, MusicManager.Instance.MusicVolume);
            Assert.Equal(1234, HighScores.Instance.GetTopScoreForLevel("Hurdle"));
            Assert.Equal(1, GameFixture.Field<int>(menu, "_currentHighlight"));
            foreach (string sprite in new[] { "_title", "_tutorial", "_playGame", "_volume", "_exit", "_infoText", "_highScores", "_copyrightText" })
                Assert.NotNull(GameFixture.Field<object>(menu, sprite));
        }

        [Fact]
        public void UpAndDownMoveTheHighlightWithWrapAroundAndRewriteTheInfoLine()
        {
            var menu = _game.ToMenu();
            var info = GameFixture.Field<RenderTarget2D>(menu, "_infoTarget");
            Color[] levelSelectInfo = Pixels(info);

            // The menu has five items, indices 0 to 4: Up from 1 gives 0, Up again wraps to 4, and
            // two Downs go 4 to 0 to 1, where the info line matches its first read.
            _game.Press(Keys.Up);
            Assert.Equal(0, GameFixture.Field<int>(menu, "_currentHighlight"));
            Assert.NotEqual(levelSelectInfo, Pixels(info));
            _game.Press(Keys.Up);
            Assert.Equal(4, GameFixture.Field<int>(menu, "_currentHighlight"));
            _game.Press(Keys.Down);
            _game.Press(Keys.Down);
            Assert.Equal(1, GameFixture.Field<int>(menu, "_currentHighlight"));
            Assert.Equal(levelSelectInfo, Pixels(info));
        }

        [Fact]
        public void VolumesStepBySeventhsWrapToZeroAndAreSavedAtExitAndReadAtStart()
        {
            var menu = _game.ToMenu();
            // Zeroing both volumes first gives the presses a known start, whatever earlier tests
            // left.
            _game.Do(() => { SoundManager.Instance.MasterVolume = 0; MusicManager.Instance.MusicVolume = 0; });
            // Down moves from item 1 to the master volume at item 2; each Enter adds a seventh, so
            // press 3 gives 3/7, about 0.42857 to five places, and press 8 wraps to 0.
            _game.Press(Keys.Down);
            for (int step = 1; step <= 8; step++)
            {
                _game.Press(Keys.Enter);
                Assert.Equal(step == 8 ? 0 : step / 7f, SoundManager.Instance.MasterVolume, 5);
            }
            _game.Press(Keys.Down);
            _game.Press(Keys.Enter);
            _game.Press(Keys.Enter);
            Assert.Equal(2 / 7f, MusicManager.Instance.MusicVolume, 5);
            Assert.Equal(0, SoundManager.Instance.MasterVolume);

            // Enter on item 4 empties the state stack, and the settings then read back are 0 and
            // 2/7, one per line.
            _game.Press(Keys.Down);
            _game.Frames(1, Keys.Enter);
            Assert.Null(_game.Top);
            EndRunLoop();
            Assert.Equal(new[] { 0f, 2 / 7f }, File.ReadAllText(Path.Combine(SaveFolder, "settings.sav")).Split('\n').Select(float.Parse));

            // Overwriting both volumes before the reload shows that the menu's values come from
            // the file.
            _game.Do(() => { SoundManager.Instance.MasterVolume = 0.5f; MusicManager.Instance.MusicVolume = 0.5f; });
            RestartReadingSaves();
            _game.ToMenu();
            Assert.Equal(0, SoundManager.Instance.MasterVolume);
            Assert.Equal(2 / 7f, MusicManager.Instance.MusicVolume, 5);
        }

        [Fact]
        public void EscapeInTheMenuEndsTheProgramAndSavesTheSettings()
        {
            _game.ToMenu();
            // Deleting the file first means that the file compared below can only have been
            // written by this exit.
            File.Delete(Path.Combine(SaveFolder, "settings.sav"));
            _game.Frames(1, Keys.Escape);
            Assert.Null(_game.Top);
            EndRunLoop();
            Assert.Equal(ChalkboardParkourSettings.GetSerializedSettings(), File.ReadAllText(Path.Combine(SaveFolder, "settings.sav")));
        }

        [Fact]
        public void LevelSelectListsTheLevelsWrapsGoesBackAndLoadsTheChosenLevel()
        {
            _game.ToMenu();
            _game.Do(() => HighScores.Instance.TopScores["Hurdle"] = 4321);
            _game.Press(Keys.Enter);
            var select = Assert.IsType<LevelSelectionState>(_game.Top);
            var levels = GameFixture.Field<List<LevelSelectionState.LevelInfo>>(select, "_levelInfos");
            // Five levels in this order, so Up from 0 wraps to 4 (Random) and Down wraps back to
            // 0.
            Assert.Equal(new[] { "Hurdle", "High Rise", "Weaver", "Vertigo", "Random" }, levels.Select(l => l.Level.Name));
            var scoreLine = GameFixture.Field<RenderTarget2D>(select, "_levelScoreRenderTarget");
            Color[] hurdleScore = Pixels(scoreLine);

            _game.Press(Keys.Up);
            Assert.Equal(4, GameFixture.Field<int>(select, "_currentSelection"));
            Assert.NotEqual(hurdleScore, Pixels(scoreLine));
            _game.Press(Keys.Down);
            Assert.Equal(0, GameFixture.Field<int>(select, "_currentSelection"));
            Assert.Equal(hurdleScore, Pixels(scoreLine));

            // Escape returns to the menu, still on item 1; Enter opens the level list again, and a
            // second Enter with the first entry selected loads Hurdle through a loading screen.
            _game.Press(Keys.Escape);
            Assert.IsType<MenuState>(_game.Top);
            _game.Press(Keys.Enter);
            _game.Press(Keys.Enter);
            Assert.IsType<LoadingState>(_game.Top);
            _game.Frames(100, () => _game.Top is PlayState);
            var play = Assert.IsType<PlayState>(_game.Top);
            Assert.IsType<HurdleLevel>(GameFixture.Field<ILevel>(play, "_level"));
        }

        [Fact]
        public void TutorialShowsStageOneMessageThenItsTipAndEscapeReturnsToTheMenu()
        {
            _game.ToMenu();
            // Up moves to item 0, which leads through a loading screen to the tutorial.
            _game.Press(Keys.Up);
            _game.Press(Keys.Enter);
            _game.Frames(100, () => _game.Top is TutorialState);
            var tutorial = Assert.IsType<TutorialState>(_game.Top);
            Assert.Equal(new TutorialLevelRun().Message, tutorial.CurrentMessage);
            Assert.False(tutorial.MessageDismissed);

            _game.Press(Keys.Space);
            Assert.True(tutorial.MessageDismissed);
            Assert.Equal(new TutorialLevelRun().Tip, tutorial.CurrentTip);
            _game.Press(Keys.Escape);
            _game.Frames(100, () => _game.Top is MenuState);
            Assert.IsType<MenuState>(_game.Top);
        }
    }
}
