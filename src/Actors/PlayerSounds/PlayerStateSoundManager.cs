/*
 * Abstract base for per-state player sound handlers. Load and Unload manage resources, Enter
 * receives the new state, Exit leaves it, and Update runs with the elapsed time. The player passed
 * at construction is kept for subclasses.
 */
using ChalkboardParkour.Actors;
using ChalkboardParkour.Actors.PlayerStates;

namespace ChalkboardParkour.Actors.PlayerSounds
{
    public abstract class PlayerStateSoundManager
    {
        public PlayerStateSoundManager(Player player)
        {
            PlayerCharacter = player;
        }

        public abstract void Load();

        public abstract void Unload();

        public abstract void Enter(PlayerState playerState);

        public abstract void Exit();

        public abstract void Update(float dt);

        protected Player PlayerCharacter { get; private set; }
    }
}
