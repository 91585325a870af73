/*
 * Game entry point. It owns a stack of game states: only the top state is updated and drawn, and
 * push, pop and change keep Pause, Resume, Enter and Exit calls paired. Updates wait until a
 * storage device is selected, then load settings and high scores once. Afterwards every frame
 * advances the top state by a fixed 1/50 s step.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ChalkboardParkour.Actors.PlayerRender;
using ChalkboardParkour.Actors.PlayerSounds;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Interface;
using ChalkboardParkour.Managers;
using ChalkboardParkour.States;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class ChalkboardParkour : Game
    {
        /// <summary>
        /// Set in the constructor so other code can reach ChangePush and PopState.
        /// </summary>
        public static ChalkboardParkour Instance
        {
            get;
            private set;
        }

        private GraphicsDeviceManager graphics;

        private bool _haveLoadedSettings;

        /// <summary>
        /// The last element is the top of the stack.
        /// </summary>
        private List<GameState> _states = new List<GameState>();

        private InputState _inputState = new InputState();
        
        private float deltaFPSTime;
        private int framesSinceUpdate;

        public ChalkboardParkour()
        {
            Content.RootDirectory = "Content";
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 480;
            graphics.PreferredBackBufferWidth = 960;
            graphics.PreferMultiSampling = true;
            graphics.SynchronizeWithVerticalRetrace = true;
            // Device settings can be adjusted by the graphics manager before the device is
            // created.
            graphics.PreparingDeviceSettings += GraphicsManager.OnPreparingDeviceSettings;
            Instance = this;
        }
        
        protected override void Initialize()
        {
            Singleton<ContentLoader>.Instance.Initialize(Content);
            Singleton<GraphicsManager>.Instance.Initialize(GraphicsDevice);
            Singleton<Hud>.Instance.Initialize();

            base.Initialize();
            
            // The storage prompt is shown after base initialization, and Update holds back until
            // it is answered.
            StorageManager.ShowSelectStorageDevice();
        }

        protected override void OnExiting(object sender, System.EventArgs args)
        {
            base.OnExiting(sender, args);
            ChalkboardParkourSettings.Save();
        }

        protected override void LoadContent()
        {
            // The first state is a loading state that leads into the menu.
            PushState(new LoadingState(new MenuState()));
        }
        
        protected override void UnloadContent()
        {
        }
        
        protected override void Update(GameTime gameTime)
        {
            // Until a device is selected, Update returns early, so no state is updated.
            if(!_haveLoadedSettings)
            {
                if (StorageManager.DeviceIsSelected)
                {
                    ChalkboardParkourSettings.Load();
                    HighScores.Instance.Load();
                    _haveLoadedSettings = true;
                }
                else
                {
                    return;
                }
            }
            UpdateFps(gameTime);
            
            _inputState.UpdateState();
            
            // The fixed step ignores real elapsed time, so game speed follows the frame rate.
            float dt = 1 / 50f;
            _states.Last().Update(dt, _inputState);

            // The top state may pop itself during its update, and an empty stack ends the game.
            if (!_states.Any())
            {
                Exit();
            }

            base.Update(gameTime);
        }

        [Conditional("WINDOWS")]
        protected void UpdateFps(GameTime gameTime)
        {
            // Because of the Conditional attribute, calls to this method are compiled only when
            // WINDOWS is defined.
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            deltaFPSTime += deltaTime;
            framesSinceUpdate++;
            if (deltaFPSTime > 1)
            {
                Window.Title = "Chalkboard Parkour";
                deltaFPSTime = 0;
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            Singleton<GraphicsManager>.Instance.PreRender();
            _states.Last().Draw();
            base.Draw(gameTime);
        }

        public void ChangeState(GameState state)
        {
            // Every state is exited from the top down before the new one is pushed.
            while (_states.Count > 0)
            {
                _states.Last().Exit();
                _states.RemoveAt(_states.Count - 1);
            }

            PushState(state);
        }

        public void PushState(GameState state)
        {
            if (_states.Count > 0)
            {
                // The current top is paused before the new state enters.
                _states.Last().Pause();
            }

            _states.Add(state);
            state.Enter();
        }

        public void PopState()
        {
            if (_states.Count > 0)
            {
                // After the top state exits, the state now uncovered is resumed.
                _states.Last().Exit();
                _states.RemoveAt(_states.Count - 1);
            }
            if (_states.Count > 0)
            {
                _states.Last().Resume();
            }
        }
    }
}
