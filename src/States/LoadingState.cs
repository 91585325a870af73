/*
 * Shows a loading screen while another state loads in passes, one pass per Update, then replaces
 * itself with that state. Enter loads the screen's sprites and turns off fixed time steps so that
 * updates run back to back; Exit restores fixed steps. Draw turns the latest progress fraction
 * into a frame of the eight-row fill animation.
 */
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Interface;
using ChalkboardParkour.Levels;

namespace ChalkboardParkour.States
{
    class LoadingState : GameState
    {
        private Sprite _background;
        private Sprite _dude;
        private Sprite _loadingFluid;
        private float _percentDone;
        private LoadableGameState _nextState;
        private BasicEffect _effect;


        public LoadingState(LoadableGameState nextState)
        {
            _nextState = nextState;

            _effect = new BasicEffect(Singleton<GraphicsManager>.Instance.GraphicsDevice);
            // Maps a 16 by 9 area with its origin at the bottom left.
            _effect.Projection = Matrix.CreateOrthographicOffCenter(0, 16, 0, 9, 0.0f, 1.0f);
            _effect.TextureEnabled = true;
            _effect.VertexColorEnabled = false;
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);
            _percentDone = _nextState.LoadNextPass();
            if (_nextState.Loaded)
            {
                // Popping before pushing keeps the loading screen from being left beneath the
                // loaded state.
                ChalkboardParkour.Instance.PopState();
                ChalkboardParkour.Instance.PushState(_nextState);
            }
        }

        public override void Draw()
        {
            base.Draw();
            Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_background, Vector2.Zero));
            Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_dude, new Vector2(600, 250)));
            // The fill animation has 8 frames at 1 fps and doesn't loop, so progress 0.5 gives
            // time 4 and frame 4, while 1.0 reaches the 8-second end, is held at 7.99 and shows
            // frame 7.
            _loadingFluid.SetFrameTime("Default", _percentDone * 8);
            Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_loadingFluid, new Vector2(160, 800)) { Scale = 2 });
        }

        public override void Enter()
        {
            _background = Singleton<SpriteFactory>.Instance.Load("Chalkboard", "Scenery/chalkboard", 1, 1);
            _dude = Singleton<SpriteFactory>.Instance.Load("Dude", "Hud/dude", 1, 1);
            _loadingFluid = Singleton<SpriteFactory>.Instance.Load("loadingfluid", "Hud/loadingfluid", 1, 8, Animation.GenerateSingleAnimation(1, 8));
            ChalkboardParkour.Instance.IsFixedTimeStep = false;
        }

        public override void Exit()
        {
            _effect.Dispose();
            ChalkboardParkour.Instance.IsFixedTimeStep = true;
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public override string StateName
        {
            get { return "Loading" + _nextState.StateName; }
        }
    }
}
