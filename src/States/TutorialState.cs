/*
 * Runs the tutorial as a fixed queue of eight levels played in order, each with its own Scene and
 * its own TutorialHud. The constructor sets up the first level so the loading screen can load it
 * pass by pass; later levels are loaded all at once inside Update when a scene finishes. Input is
 * gated on a per-level message: until it is dismissed the scene doesn't advance. Exit, or running
 * out of levels, sends the game back to the menu through a loading screen.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Actors.PlayerRender;
using ChalkboardParkour.Interface;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.States
{
    public class TutorialState : LoadableGameState
    {
        private Scene _scene;
        public bool MessageDismissed { get; private set; }

        private TutorialLevel _level;
        private Queue<TutorialLevel> _levels = new Queue<TutorialLevel>();
        private Queue<string> _messages = new Queue<string>();

        private TutorialHud _hud;

        public string CurrentMessage
        {
            get { return _level.Message; }
        }

        public string CurrentTip
        {
            get { return _level.Tip; }
        }

        public TutorialState()
        {
            _levels.Enqueue(new TutorialLevelRun());
            _levels.Enqueue(new TutorialLevelJump());
            _levels.Enqueue(new TutorialLevelVault());
            _levels.Enqueue(new TutorialLevelGrabAndMount());
            _levels.Enqueue(new TutorialLevelClimb());
            _levels.Enqueue(new TutorialLevelDyno());
            _levels.Enqueue(new TutorialLevelBalconyJump());
            _levels.Enqueue(new TutorialLevelRecap());
            InitializeLevel(_levels.Dequeue());
        }

        protected override int NumPasses
        {
            // One pass for the HUD plus the scene's passes; the default branch of Load hands the
            // scene indices 0 to _scene.NumPasses inclusive.
            get { return 2 + _scene.NumPasses; }
        }

        private void LoadAll()
        {
            for (int i = 0; i < NumPasses; i++)
            {
                Load(i);
            }
        }
        protected override float Load(int pass)
        {
            switch (pass)
            {
                case 0:
                    _hud.Load();
                    return 0.1f;
                default:
                    // The HUD counts as the first 10 percent, and scene progress is scaled into
                    // the remaining 90, so scene progress 0.5 reports 0.55.
                    return 0.1f + 0.9f * _scene.Load(pass - 1);
            }
        }

        public override void Enter()
        {
            base.Enter();
            _scene.StartWithoutCountdown(true);
        }

        public override void Exit()
        {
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
            get { return "TutorialState"; }
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);
            // The dismiss press is used up on its own, and the scene isn't updated that frame.
            if (!MessageDismissed && state.Dismiss)
            {
                MessageDismissed = true;
                return;
            }
            if (state.Exit)
            {
                ReturnToMenu();
                return;
            }
            // While the message is showing, the scene is frozen but Exit still works.
            if (!MessageDismissed)
            {
                return;
            }
            if (_scene.Finished)
            {
                bool newLevel = LoadNextLevel();
                if (!newLevel)
                {
                    ReturnToMenu();
                }
                return;
            }
            _scene.Update(dt, state);
            _hud.Update();
        }

        private static void ReturnToMenu()
        {
            ChalkboardParkour.Instance.ChangeState(new LoadingState(new MenuState()));
        }

        private void InitializeLevel(TutorialLevel level)
        {
            // Each new level shows its message again and needs a fresh dismiss.
            MessageDismissed = false;
            _level = level;
            _scene = new Scene(_level);
            _hud = new TutorialHud(this);
        }

        private bool LoadNextLevel()
        {
            if (_levels.Count == 0)
            {
                return false;
            }
            // The old scene ends before its replacement is built, and the new level is loaded
            // synchronously here rather than through LoadingState.
            _scene.End();
            InitializeLevel(_levels.Dequeue());
            LoadAll();
            _scene.StartWithoutCountdown(false);
            return true;
        }

        public override void Draw()
        {
            base.Draw();
            _scene.Draw(null);
            _hud.Draw();
        }
    }
}
