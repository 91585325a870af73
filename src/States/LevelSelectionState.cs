/*
 * Shows a menu screen that lists five levels and the high score of the selected one. Up and Down
 * move a selection that wraps at both ends. Each LevelInfo pairs a level instance with a
 * pre-rendered name sprite. The score is re-rendered into one shared render target whenever the
 * selection changes, and the sprite built on that target then shows the new text. Confirm starts
 * the chosen level behind a loading screen, and Cancel returns to the main menu.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace ChalkboardParkour.States
{
    using System.Collections.Generic;
    using Actors;
    using Framework;
    using Interface;
    using Levels;
    using Managers;

    public class LevelSelectionState : GameState
    {
        /// <summary>
        /// Pairs a level with its rendered name. HighScore is looked up from HighScores by the
        /// level's name on every read, so it is not cached here.
        /// </summary>
        public class LevelInfo
        {
            public LevelInfo(ILevel level, Sprite levelNameSprite)
            {
                Level = level;
                LevelNameSprite = levelNameSprite;
            }

            public ILevel Level { get; private set; }
            public Sprite LevelNameSprite { get; private set; }

            public int HighScore
            {
                get
                {
                    return HighScores.Instance.GetTopScoreForLevel(Level.Name);
                }
            }
        }

        private RenderTarget2D _levelScoreRenderTarget;
        private Sprite _levelScoreSprite;
        private Sprite _background;
        private int _currentSelection;
        /// <summary>
        /// _currentSelection starts at 0, so the first entry (HurdleLevel) is selected at first.
        /// Update keeps the index inside the list.
        /// </summary>
        private LevelInfo SelectedLevel { get { return _levelInfos[_currentSelection]; } }
        private readonly List<LevelInfo> _levelInfos = new List<LevelInfo>();
        private Sound _buttonSound;
        private Sound _moveSound;

        public LevelSelectionState()
        {
            // The order of these calls sets both the on-screen order and the order that Up and
            // Down step through.
            _levelInfos.Add(CreateLevelInfo<HurdleLevel>());
            _levelInfos.Add(CreateLevelInfo<HighRiseLevel>());
            _levelInfos.Add(CreateLevelInfo<TricksyLevel>());
            _levelInfos.Add(CreateLevelInfo<VertigoLevel>());
            _levelInfos.Add(CreateLevelInfo<RandomLevel>());

            // The placeholder text only sets the size of the target, enough for the widest score
            // string. RenderSelectedHighScore then draws over it.
            _levelScoreRenderTarget = GraphicsManager.Instance.CreateTextureFromText("High Score: MMMMMMMMMMMMM", Microsoft.Xna.Framework.Color.CornflowerBlue, GraphicsManager.Instance.NewHighScoreFont);
            _levelScoreSprite = SpriteFactory.Instance.FromTexture(_levelScoreRenderTarget);

            _background = SpriteFactory.Instance.Load("Chalkboard", "Scenery/chalkboard", 1, 1);
            _buttonSound = SoundManager.Instance.CreateSound("Audio/Menu/button");
            _moveSound = SoundManager.Instance.CreateSound("Audio/Menu/move");

            // Called here so the target holds the first level's score before the first Draw.
            RenderSelectedHighScore();
        }

        /// <summary>
        /// The new() constraint lets the level be built with its parameterless constructor so its
        /// Name can be read for the label. That same instance is later passed to PlayState when the
        /// level is confirmed.
        /// </summary>
        private LevelInfo CreateLevelInfo<T>()
            where T : class, ILevel, new()
        {
            var level = new T();
            var texture = GraphicsManager.Instance.CreateTextureFromText(level.Name, Microsoft.Xna.Framework.Color.White, GraphicsManager.Instance.ButtonFont);
            var levelNameSprite = SpriteFactory.Instance.FromTexture(texture);
            return new LevelInfo(level, levelNameSprite);
        }


        public override void Enter()
        {
        }

        public override void Exit()
        {
            // Blocks the calling thread, checking every 100 ms, until the button sound started by
            // Confirm has stopped playing.
            while (_buttonSound.Instance.State == Microsoft.Xna.Framework.Audio.SoundState.Playing)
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

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);

            // When several inputs are set in one frame, Confirm wins over Cancel, and Down wins
            // over Up.
            if (state.Confirm)
            {
                SoundManager.Instance.Play(_buttonSound);
                ChalkboardParkour.Instance.ChangeState(new LoadingState(new PlayState(SelectedLevel.Level)));
            }
            else if (state.Cancel)
            {
                ChalkboardParkour.Instance.ChangeState(new MenuState());
            }
            else
            {
                int direction = 0;
                if (state.Down)
                {
                    direction = 1;
                }
                else if (state.Up)
                {
                    direction = -1;
                }

                if (direction != 0)
                {
                    _currentSelection += direction;
                    // Wraps both ways. Up from index 0 gives -1, which becomes 4 with five levels;
                    // Down from 4 gives 5, which becomes 0.
                    if (_currentSelection < 0)
                    {
                        _currentSelection = _levelInfos.Count - 1;
                    }
                    else if (_currentSelection >= _levelInfos.Count)
                    {
                        _currentSelection = 0;
                    }

                    // The score text is redrawn only when the selection moves, so the score shown
                    // always matches SelectedLevel.
                    RenderSelectedHighScore();

                    SoundManager.Instance.PlayNewInstance(_moveSound);
                }
            }
            
        }

        private void RenderSelectedHighScore()
        {
            GraphicsManager.Instance.RenderTextToRenderTarget(_levelScoreRenderTarget, "High Score: " + SelectedLevel.HighScore, GraphicsManager.Instance.ScoreFont, Microsoft.Xna.Framework.Color.White, true);
        }

        public override void Draw()
        {
        	Hud.Instance.DrawHudElement(new DrawInfo(_background, Microsoft.Xna.Framework.Vector2.Zero));
			for(int i = 0;i < _levelInfos.Count;i++)
			{
				var color = Microsoft.Xna.Framework.Vector3.One;
				if(i == _currentSelection)
				{
					color = Microsoft.Xna.Framework.Color.CornflowerBlue.ToVector3();
				}
				
                // Rows are 90 pixels apart starting at y = 100, so the fifth name sits at y = 460.
                // The selected row is tinted CornflowerBlue and the others get a white tint.
                Hud.Instance.DrawHudElement(new DrawInfo(_levelInfos[i].LevelNameSprite, new Microsoft.Xna.Framework.Vector2(120, 90 * i + 100)) {Color = color});
            }

            Hud.Instance.DrawHudElement(new DrawInfo(_levelScoreSprite, new Microsoft.Xna.Framework.Vector2(1000, 400)));
        }

        public override string StateName
        {
            get { return "LevelSelectionState"; }
        }
    }
}
