/*
 * Runs the main menu, a wrapping list of five items: tutorial, level select, master volume, music
 * volume and exit. Load creates the assets over five passes. Enter then needs the music from pass
 * 3 and the info render target from pass 2. Moving the highlight re-renders a one-line description
 * into that target, and Confirm acts on the highlighted item. Draw lays everything out at fixed
 * screen positions; the two volume rows show their selection by swapping sprites, not with the
 * highlight bar.
 */
namespace ChalkboardParkour.States
{
    using Managers;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using System.Threading;
    using Actors;
    using Framework;
    using Interface;

    class MenuState : LoadableGameState
    {
        /// <summary>
        /// Counts the items that MenuSelectionChanged and SelectMenuItem handle, indices 0 to 4.
        /// The wrap arithmetic in DoMenuSelection depends on this value.
        /// </summary>
        private const int _numItems = 5;

        private Sound _menuMusic;

        private Sound _buttonSound;
        private Sound _buttonShortSound;
        private Sound _moveSound;

        private RenderTarget2D _infoTarget;
        private Sprite _background;
        private Sprite _copyrightText;
        private Sprite _infoText;
        private Sprite _highScores;
        private Sprite _dude;
        private Sprite _title;
        private Sprite _highlight;
        private Sprite _tutorial;
        private Sprite _playGame;
        private Sprite _exit;
        private Sprite _volume;
        private Sprite _volumeSelected;
        private Sprite _sound;
        private Sprite _music;
        private int _currentHighlight;

        /// <summary>
        /// Must match the number of pass branches in Load, which are 0 through 4.
        /// </summary>
        protected override int NumPasses { get { return 5; } }

        private Sprite CreateButtonSprite(string text)
        {
            var texture = GraphicsManager.Instance.CreateTextureFromText(text, Color.White,
                                                                         GraphicsManager.Instance.ButtonFont);
            return SpriteFactory.Instance.FromTexture(texture);
        }

        /// <summary>
        /// Each call does the work for one pass and returns pass / 5 as progress. The cast to float
        /// comes before the division, so the result is not truncated. Pass 2 gives 0.4 and the last
        /// pass, 4, gives 0.8, so the returned value stays below 1.
        /// </summary>
        protected override float Load(int pass)
        {
            if (pass == 0)
            {
                _background = SpriteFactory.Instance.Load("Chalkboard", "Scenery/chalkboard", 1, 1);
                _dude = SpriteFactory.Instance.Load("MenuDude", "Hud/dude", 1, 1);

                var titleTexture = GraphicsManager.Instance.CreateTextureFromText("CHALKBOARD PARKOUR", Color.LightGreen,
                                                                                  GraphicsManager.Instance.TitleFont);
                _title = SpriteFactory.Instance.FromTexture(titleTexture);
            }

            if (pass == 1)
            {
                _tutorial = CreateButtonSprite("TUTORIAL");
                _playGame = CreateButtonSprite("NEW GAME");
                _exit = CreateButtonSprite("  exit");
                _volume = SpriteFactory.Instance.Load("MenuVolume", "Hud/Menu/volume", 1, 8, Actors.Animation.GenerateSingleAnimation(1, 8));
                _volumeSelected = SpriteFactory.Instance.Load("MenuVolumeSelected", "Hud/Menu/volume_selected", 1, 8, Actors.Animation.GenerateSingleAnimation(1, 8));
                _sound = SpriteFactory.Instance.Load("MenuSound", "Hud/Menu/sound", 1, 1);
                _music = SpriteFactory.Instance.Load("MenuMusic", "Hud/Menu/music", 1, 1);
                _highlight = SpriteFactory.Instance.Load("MenuHighlight", "Hud/Menu/button_highlight", 1, 1);
            }

            if (pass == 2)
            {
                var copyrightTexture =
                    GraphicsManager.Instance.CreateTextureFromText(
        "Chalkboard Physics (c) Example Studios 2011\r\n" +
        "Development: Developer One and Developer Two\r\n" +
        "Physics by: Farseer Physics Engine\r\n" +
        "Thanks to: Helper One, freesound.org (user1,user2,user3,user4,user5,user6,user7)",
                                                                   Color.Silver,
                                                                   GraphicsManager.Instance.CopyrightFont);
                _copyrightText = SpriteFactory.Instance.FromTexture(copyrightTexture);

                // The target is 600 pixels wide and one MessageFont line tall, so each description
                // must fit on a single line within that width.
                _infoTarget = new RenderTarget2D(GraphicsManager.Instance.GraphicsDevice, 600,
                                                      GraphicsManager.Instance.MessageFont.LineSpacing);
                // The sprite wraps the render target itself. Later renders into _infoTarget
                // therefore change what _infoText draws, with no new sprite needed.
                _infoText = SpriteFactory.Instance.FromTexture(_infoTarget);


                // The high-score list is rendered once, when the menu loads, from
                // HighScores.ToString(10).
                var scoreText =
                    GraphicsManager.Instance.CreateTextureFromText("High Scores: \n\n" +
                                                                        HighScores.Instance.ToString(10),
                                                                   Color.CornflowerBlue,
                                                                   GraphicsManager.Instance.ScoreFont);
                _highScores = SpriteFactory.Instance.FromTexture(scoreText);
            }

            if (pass == 3)
            {
                _menuMusic = MusicManager.Instance.CreateMusic(@"Audio/Music/title", 0.3f);
            }

            if (pass == 4)
            {
                _buttonSound = SoundManager.Instance.CreateSound("Audio/Menu/button");
                _buttonShortSound = SoundManager.Instance.CreateSound("Audio/Menu/buttonshort");
                _moveSound = SoundManager.Instance.CreateSound("Audio/Menu/move");
            }

            return (float) pass/NumPasses;
        }

        private Sprite LoadMenuSprite(string name)
        {
            return SpriteFactory.Instance.Load("Menu" + name, @"Hud/Menu/" + name, 1, 1);
        }

        public override void Enter()
        {
            base.Enter();
            // The highlight starts on the level-select item, index 1, each time the menu is
            // entered.
            _currentHighlight = 1;
            MusicManager.Instance.PlayMusic(_menuMusic);

            // Fills the info target for the starting highlight before the first Draw.
            MenuSelectionChanged();
        }

        public override void Exit()
        {
            // Polls every 100 ms until the button sound is no longer playing, and blocks the
            // calling thread while it waits.
            while (_buttonSound.Instance.State == SoundState.Playing)
            {
                Thread.Sleep(100);
            }
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public override string StateName
        {
            get { return "Menu"; }
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);

            DoMenuSelection(state);  
        }

        private void DoMenuSelection(InputState state)
        {
            if (state.Down)
            {
                // Wraps forward: from 4, (4 + 1) % 5 = 0.
                _currentHighlight = (_currentHighlight + 1)%_numItems;
            }

            if (state.Up)
            {
                // Adds _numItems before subtracting, so the left operand of % never goes negative.
                // From 0, (0 + 5 - 1) % 5 = 4.
                _currentHighlight = (_currentHighlight + _numItems - 1)%_numItems;
            }

            // If Up and Down are both set, the two steps cancel out. The move sound and the info
            // refresh still happen.
            if (state.Down || state.Up)
            {
                SoundManager.Instance.PlayNewInstance(_moveSound);
                MenuSelectionChanged();
            }

            // Confirm and Cancel are checked independently, so both can act in the same frame.
            if (state.Confirm)
            {
                SelectMenuItem();
            }
            if (state.Cancel)
            {
                ChalkboardParkour.Instance.PopState();
            }
        }

        private static readonly Color InfoColor = new Color(255, 255, 64);

        /// <summary>
        /// The volume cases show the level as a percentage formatted "00". A volume of 0.5 shows
        /// "50", 0 shows "00" and 1 shows "100".
        /// </summary>
        private void MenuSelectionChanged()
        {
            switch (_currentHighlight)
            {
                case 0:
                    GraphicsManager.Instance.RenderTextToRenderTarget(_infoTarget, "Play the Tutorial Level",
                                                                      GraphicsManager.Instance.MessageFont, InfoColor,
                                                                      true);
                    break;
                case 1:
                    GraphicsManager.Instance.RenderTextToRenderTarget(_infoTarget, "Select a level to play",
                                                                      GraphicsManager.Instance.MessageFont, InfoColor,
                                                                      true);
                    break;
                case 2:
                    GraphicsManager.Instance.RenderTextToRenderTarget(_infoTarget,
                                                                      "Volume: " +
                                                                      (SoundManager.Instance.MasterVolume*100).ToString("00"),
                                                                      GraphicsManager.Instance.MessageFont, InfoColor,
                                                                      true);
                    break;
                case 3:
                    GraphicsManager.Instance.RenderTextToRenderTarget(_infoTarget,
                                                                      "Music: " +
                                                                      (MusicManager.Instance.MusicVolume*100).ToString("00"),
                                                                      GraphicsManager.Instance.MessageFont, InfoColor,
                                                                      true);
                    break;
                case 4:
                    GraphicsManager.Instance.RenderTextToRenderTarget(_infoTarget, "Exit the game",
                                                                      GraphicsManager.Instance.MessageFont, InfoColor,
                                                                      true);
                    break;
            }
        }

        private void SelectMenuItem()
        {
            switch (_currentHighlight)
            {
                case 0:
                    SoundManager.Instance.Play(_buttonSound);
                    ChalkboardParkour.Instance.ChangeState(new LoadingState(new TutorialState()));
                    break;
                case 1:
                    GoToLevelSelect();
                    break;
                // Each Confirm moves a volume item up one step. The info text is then refreshed so
                // the shown percentage matches the new value.
                case 2:
                    HandleMasterVolumeChange();
                    MenuSelectionChanged();
                    break;
                case 3:
                    HandleMusicVolumeChange();
                    MenuSelectionChanged();
                    break;
                case 4:
                    SoundManager.Instance.Play(_buttonSound);
                    ChalkboardParkour.Instance.PopState();
                    break;
            }
        }

        private void HandleMasterVolumeChange()
        {
        	SoundManager.Instance.MasterVolume = IncrementAroundZero(SoundManager.Instance.MasterVolume, 7);
            SoundManager.Instance.PlayNewInstance(_moveSound);
        }

    	private void HandleMusicVolumeChange()
        { 
            MusicManager.Instance.MusicVolume = IncrementAroundZero(MusicManager.Instance.MusicVolume, 7);
        }

    	/// <summary>
    	/// Steps up by 1/numIncrements and wraps to 0 once the value goes past 1. With 7 steps, 0.9
    	/// becomes about 1.043 and so drops to 0, while 0.8 becomes about 0.943 and is kept.
    	/// </summary>
    	private static float IncrementAroundZero(float a, int numIncrements)
    	{
    		a += (1.0f/numIncrements);
    		if (a > 1) a = 0;
    		return a;
    	}

        private void GoToLevelSelect()
        {
            SoundManager.Instance.Play(_buttonShortSound);
            ChalkboardParkour.Instance.ChangeState(new LevelSelectionState());
        }

        public override void Draw()
        {
                        base.Draw();

            Hud.Instance.DrawHudElement(new DrawInfo(_background, new Vector2(0, 0)));
            Hud.Instance.DrawHudElement(new DrawInfo(_dude, new Vector2(600, 250)));

            // Centres the title horizontally about x = 960.
            Hud.Instance.DrawHudElement(new DrawInfo(_title, new Vector2(960 - _title.Texture.Width / 2, 30)));
            Hud.Instance.DrawHudElement(new DrawInfo(_copyrightText, new Vector2(100, 900)));

            Hud.Instance.DrawHudElement(new DrawInfo(_tutorial, new Vector2(1400, 200)));
            Hud.Instance.DrawHudElement(new DrawInfo(_playGame, new Vector2(1400, 300)));
            Hud.Instance.DrawHudElement(new DrawInfo(_sound, new Vector2(1250, 530)));
            Hud.Instance.DrawHudElement(new DrawInfo(_music, new Vector2(1250, 630)));

            DrawVolumeSprite(SoundManager.Instance.MasterVolume, new Vector2(1400, 500), _currentHighlight == 2);
            DrawVolumeSprite(MusicManager.Instance.MusicVolume, new Vector2(1400, 600), _currentHighlight == 3);
            
            Hud.Instance.DrawHudElement(new DrawInfo(_exit, new Vector2(1400, 800)));

            // The volume rows show their selection by switching to the selected volume sprite, so
            // the bar is drawn only for items 0, 1 and 4.
            if (_currentHighlight != 2 && _currentHighlight != 3)
            {
                // Places the bar 20 pixels above the selected button's y. Item 0 gives 180, item 1
                // gives 280, and item 4 (Exit, at y = 800) gives 780.
                float highlightLoc = (_currentHighlight == 4 ? 800 : 200 + 100*_currentHighlight) - 20;
                Hud.Instance.DrawHudElement(new DrawInfo(_highlight, new Vector2(1390, highlightLoc)));
            }

            Hud.Instance.DrawHudElement(new DrawInfo(_infoText, new Vector2(600, 800)));
            Hud.Instance.DrawHudElement(new DrawInfo(_highScores, new Vector2(120, 200)));
        }

        /// <summary>
        /// Picks the selected or the plain strip, both loaded with 8 frames. It sets the "Default"
        /// frame time to volume times 8, so a volume of 0.5 gives 4. Both volume rows share these
        /// two sprites, so the frame time is set again just before each draw.
        /// </summary>
        private void DrawVolumeSprite(float volume, Vector2 position, bool selected)
        {
            Sprite sprite = selected ? _volumeSelected : _volume;
            sprite.SetFrameTime("Default", volume * 8);
            // Both volume rows are drawn at a fixed 400 by 100 size.
            Hud.Instance.DrawHudElement(new DrawInfo(sprite, position) { Size = new Vector2(400, 100) });
        }
    }
}
