/*
 * Keeps one sound handler per player state type and makes one of them active, chosen by the
 * state's runtime type. NotifyStateChanged exits the active handler and enters the one for the new
 * state. Update drives only the active handler, while Load and Unload cover all of them.
 */
using System;
using System.Collections.Generic;
using ChalkboardParkour.Actors.PlayerStates;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework.Audio;

namespace ChalkboardParkour.Actors.PlayerSounds
{
    public class PlayerSoundManager
    {
        PlayerStateSoundManager _currentSoundManager;
        private Player Player { get; set; }
        public Sprite CurrentSprite { get; private set; }

        Dictionary<Type, PlayerStateSoundManager> _soundManagers = new Dictionary<Type, PlayerStateSoundManager>();

        public PlayerSoundManager(Player player)
        {
            Player = player;
            // All handlers are built up front and reused across every transition.
            _soundManagers[typeof(AirborneState)] =  new AirborneStateSoundManager(Player);
            _soundManagers[typeof(ClimbingState)] =  new ClimbingStateSoundManager(Player);
            _soundManagers[typeof(GroundedState)] =  new GroundedStateSoundManager(Player);
            _soundManagers[typeof(HangingState)] =  new HangingStateSoundManager(Player);
        }

        public void Load()
        {          
            foreach (var manager in _soundManagers.Values)
            {
                manager.Load();
            }
        }

        public void Unload()
        {
            foreach (var manager in _soundManagers.Values)
            {
                manager.Unload();
            }
        }

        public void Update(float dt)
        {
            if (_currentSoundManager != null)
            {
                _currentSoundManager.Update(dt);
            }
        }

        public void NotifyStateChanged()
        {
            if (_currentSoundManager != null)
            {
                _currentSoundManager.Exit();
                _currentSoundManager = null;
            }
            // Lookup is by exact type, so a state class with no registered handler, or the null
            // state left after the player is destroyed, leaves no handler active and Update does
            // nothing.
            if (Player.PlayerState != null && _soundManagers.ContainsKey(Player.PlayerState.GetType()))
            {
                            _currentSoundManager = _soundManagers[Player.PlayerState.GetType()];
                            _currentSoundManager.Enter(Player.PlayerState);
            }
        }
    }
}
