/*
 * Adds staged loading to a game state. Subclasses split their loading into NumPasses numbered
 * passes. A loading screen can run them one at a time through LoadNextPass, which returns each
 * pass's progress value. Otherwise Enter runs them all if loading has not finished.
 */
namespace ChalkboardParkour.States
{
    public abstract class LoadableGameState : GameState
    {
        private int _currentPass = 0;

        protected abstract int NumPasses { get; }

        protected abstract float Load(int Pass);

        public override void Enter()
        {
            if(!Loaded)
            {
                // Runs every pass from 0, however many passes LoadNextPass has already run.
                for(var i=0; i<NumPasses; i++)
                {
                    Load(i);
                    Loaded = true;
                }
            }
        }

        public bool Loaded { get; private set; }

        public float LoadNextPass()
        {
            var result = Load(_currentPass);
            _currentPass ++;
            // Loaded becomes true only when the counter reaches NumPasses; with four passes, that
            // happens after the fourth call.
            if (_currentPass == NumPasses)
                Loaded = true;

            return result;
        }
    }
}
