/*
 * Draws the player by handing off to one renderer per player-state type, chosen from the player's
 * current state. Load loads every state renderer and then selects the one for the current state.
 * Update and Draw forward to the selected renderer, so Load must run before them.
 * NotifyStateChanged has to be called whenever the player's state object changes, so that the old
 * renderer is exited and the new one entered.
 */
using System;
using System.Collections.Generic;
using ChalkboardParkour.Actors.PlayerStates;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Actors.PlayerRender
{
    public class PlayerRenderer
    {
        Dictionary<Type, PlayerStateRenderer> _renderers =
            new Dictionary<Type, PlayerStateRenderer>();

        private PlayerStateRenderer _currentRenderer;

        public PlayerRenderer(Player player)
        {
            Player = player;
            _renderers[typeof(AirborneState)] = new AirborneStateRenderer(Player);
            _renderers[typeof(ClimbingState)] = new ClimbingStateRenderer(Player);
            _renderers[typeof(GroundedState)] = new GroundedStateRenderer(Player);
            _renderers[typeof(HangingState)] = new HangingStateRenderer(Player);
            _renderers[typeof(MountingState)] = new MountingStateRenderer(Player);
        }

        public void Load()
        {
            foreach (var renderer in _renderers.Values)
            {
                renderer.Load();
            }

            NotifyStateChanged();
        }

        private Player Player { get; set; }

        public void Update(float dt)
        {
            _currentRenderer.Update(dt);
        }

        public void Draw(BasicEffect effect)
        {
            _currentRenderer.Draw(effect);
        }

        public void NotifyStateChanged()
        {
            // The current renderer is null until the first call, so nothing is exited then.
            if (_currentRenderer != null)
            {
                _currentRenderer.Exit();
            }

            // Lookup uses the exact runtime type of the state, so a state type without an entry
            // throws KeyNotFoundException.
            _currentRenderer = _renderers[Player.PlayerState.GetType()];
            _currentRenderer.Enter(Player.PlayerState);
        }

        public Sprite CurrentSprite { get; private set; }
    }
}
