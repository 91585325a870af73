/*
 * Tracks keyboard state and the first gamepad's state across two frames, so a fresh press can be
 * told apart from a held key. UpdateState must run once per frame before any query; each call
 * shifts the current snapshot to previous and reads new state. Raw queries feed game actions such
 * as Jump, Pause and UseHands, which combine keyboard keys and pad buttons.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChalkboardParkour.Managers
{
    public class InputState
    {
        KeyboardState _previousState = new KeyboardState();
        KeyboardState _currentState = new KeyboardState();
        GamePadState _previousPadState = new GamePadState();
        GamePadState _currentPadState = new GamePadState();
        public void UpdateState()
        {
            // Previous must be copied before current is replaced, so the two snapshots always come
            // from consecutive calls.
            _previousState = _currentState;
            _currentState = Keyboard.GetState();

            _previousPadState = _currentPadState;
            _currentPadState = GamePad.GetState(PlayerIndex.One);
        }

        public bool IsKeyDown(Keys key) { return _currentState.IsKeyDown(key); }
        public bool IsKeyUp(Keys key) { return _currentState.IsKeyUp(key); }
        /// <summary>
        /// True only on the first frame the key is down; holding it gives false afterwards.
        /// </summary>
        public bool WasKeyPressed(Keys key) { return _previousState.IsKeyUp(key) && _currentState.IsKeyDown(key); }
        public Keys[] PressedKeys { get { return _currentState.GetPressedKeys(); } }

        public Vector2 LeftThumbstick { get { return _currentPadState.ThumbSticks.Left; } }
        public Vector2 RightThumbstick { get { return _currentPadState.ThumbSticks.Right; } }
        public Vector2 PreviousLeftThumbstick { get { return _previousPadState.ThumbSticks.Left; } }
        public Vector2 PreviousRightThumbstick { get { return _previousPadState.ThumbSticks.Right; } }
        public bool IsButtonDown(Buttons button) { return _currentPadState.IsButtonDown(button); }
        public bool IsButtonUp(Buttons button) { return _currentPadState.IsButtonUp(button); }
        public bool WasButtonPressed(Buttons button) 
        { return _previousPadState.IsButtonUp(button) && _currentPadState.IsButtonDown(button); }


        // Common inputs
        public float Dx { get { return 
            IsKeyDown(Keys.Right) ? 1 : 
                IsKeyDown(Keys.Left) ? -1 : 
                Math.Abs(LeftThumbstick.X) > 0.05 ? LeftThumbstick.X : 0; } }
        /// <summary>
        /// Arrow keys take priority and give exactly ±1; the stick counts only beyond a 0.05 dead
        /// zone, so 0.03 reads as 0. Dx above works the same way on the horizontal axis.
        /// </summary>
        public float Dy { get { return
            IsKeyDown(Keys.Up) ? 1 :
                IsKeyDown(Keys.Down) ? -1 : 
                Math.Abs(LeftThumbstick.Y) > 0.05 ? LeftThumbstick.Y : 0; } }

        public bool Jump { get { return WasKeyPressed(Keys.Space) || WasButtonPressed(Buttons.A); } }
        public bool SpeedVault { get { return WasKeyPressed(Keys.E) || WasButtonPressed(Buttons.X); } }
        public bool Dive { get { return WasKeyPressed(Keys.F) || WasButtonPressed(Buttons.B); } }
        /// <summary>
        /// Needs one trigger newly pressed while the other is held, or a fresh left Control press.
        /// </summary>
        public bool UseHands { get { return WasButtonPressed(Buttons.RightTrigger) && IsButtonDown(Buttons.LeftTrigger) ||
                    WasButtonPressed(Buttons.LeftTrigger) && IsButtonDown(Buttons.RightTrigger) ||
                    WasKeyPressed(Keys.LeftControl); } }
        public bool Dismiss { get { return WasKeyPressed(Keys.Space) || WasKeyPressed(Keys.Enter) || WasButtonPressed(Buttons.A); } }
        public bool Exit { get { return WasKeyPressed(Keys.Escape) || WasButtonPressed(Buttons.Back) || WasButtonPressed(Buttons.BigButton); } }
        public bool Pause { get { return WasKeyPressed(Keys.Pause) || WasButtonPressed(Buttons.Start) || WasKeyPressed(Keys.F2); } }
        public bool ToggleDebug { get { return WasKeyPressed(Keys.D) || WasButtonPressed(Buttons.RightShoulder); } }
        /// <summary>
        /// The stick counts only on the frame it reaches exactly -1 after not being there, so a
        /// full tilt acts as a single press; Up mirrors this at +1.
        /// </summary>
        public bool Down { get { return WasKeyPressed(Keys.Down) || WasButtonPressed(Buttons.DPadDown) 
                    || LeftThumbstick.Y == -1 && PreviousLeftThumbstick.Y != -1; } }
        public bool Up { get { return WasKeyPressed(Keys.Up) || WasButtonPressed(Buttons.DPadUp) 
                    || LeftThumbstick.Y == 1 && PreviousLeftThumbstick.Y != 1; } }
        /// <summary>
        /// Start is included, so the pad's Start button also confirms.
        /// </summary>
        public bool Confirm { get { return WasKeyPressed(Keys.Enter) || WasButtonPressed(Buttons.A) || Start; } }
        public bool Start { get { return WasButtonPressed(Buttons.Start); } }
        public bool Cancel { get { return WasKeyPressed(Keys.Escape) || WasButtonPressed(Buttons.B)
                    || WasButtonPressed(Buttons.BigButton) || WasButtonPressed(Buttons.Back); } }

    }
}
