/*
 * Abstract lifecycle for one screen of the game. Enter and Exit mark it becoming active and
 * leaving, Pause and Resume suspend it, Update takes elapsed time and input each frame, and Draw
 * renders it. Initialize, LoadContent, Update and Draw do nothing unless overridden.
 */
using ChalkboardParkour.Interface;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.States
{
    public abstract class GameState
    {
        public abstract void Enter();
        public abstract void Exit();
        public virtual void Initialize() { }
        public virtual void LoadContent() { }
        public virtual void Update(float dt, InputState state) { }
        public virtual void Draw() { }
        public abstract void Pause();
        public abstract void Resume();

        public abstract string StateName { get; }
    }
}
