/*
 * Runs one level. It builds a scene from the level and a HUD over that scene, loads both in passes
 * for the loading screen, and starts the scene on Enter. Each frame it updates and draws the scene
 * and the HUD. Exit input, or dismissing after the level is finished, switches to the menu through
 * a loading state. On Exit, a finished run's score is saved as the level's top score if it beats
 * the stored one, and the scene is ended.
 */
using ChalkboardParkour.Framework;
using ChalkboardParkour.Interface;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.States
{
    public class PlayState : LoadableGameState
    {
        private Scene _scene;
        private readonly ILevel _level;
        private PlayStateHud _hud;

        public PlayState(ILevel level)
        {
            _level = level;
            _scene = new Scene(_level);
            _hud = new PlayStateHud(_scene);
        }

        protected override int NumPasses
        {
            // Pass 0 is for the HUD, and passes 1 to N + 1 go to the scene as 0 to N, where N is
            // the scene's NumPasses. With N = 3 there are 5 passes, and the scene receives 0
            // through 3.
            get { return 2 + _scene.NumPasses; }
        }

        protected override float Load(int pass)
        {
            switch (pass)
            {
                case 0:
                    _hud.Load();
                    return 0.1f;
                default:
                    // Maps scene progress into the range after the HUD's first 0.1; a scene result
                    // of 0.5 reports 0.55.
                    return 0.1f + 0.9f * _scene.Load(pass - 1);
            }
        }

        public override void Enter()
        {
            // The base Enter runs every load pass if the loading screen has not finished them, so
            // the scene starts fully loaded.
            base.Enter();
            _scene.Start();
        }

        public override void Exit()
        {
            // A score can only become a record if the run was finished, and only if it is strictly
            // higher than the stored top score.
            if (_scene.Finished && HighScores.Instance.GetTopScoreForLevel(_level.Name) < _scene.Player.Score)
            {
                HighScores.Instance.TopScores[_level.Name] = _scene.Player.Score;
                HighScores.Instance.Save();
            }

            _scene.End();
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public override string StateName
        {
            get { return "PlayState"; }
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);

            if (state.ToggleDebug)
            {
                _scene.DebugMode = !_scene.DebugMode;
            }

            // Checked before updating, so the scene and HUD are not updated on the frame the state
            // is left.
            if (state.Exit || (_scene.Finished && state.Dismiss))
            { 
                ChalkboardParkour.Instance.ChangeState(new LoadingState(new MenuState()));
            }
            else
            {
                _scene.Update(dt, state);
                _hud.Update(dt);
            }
        }

        public override void Draw()
        {
            base.Draw();

            _scene.Draw(null);
            // The HUD is drawn after the scene.
            _hud.Draw();
        }
    }
}
