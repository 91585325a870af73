using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChalkboardParkour.Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Runs the real game on one thread of its own (its OpenGL context lives there) and feeds it
    /// held keys through MonoGame's own keyboard state, one frame at a time.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private static readonly List<Keys> HeldKeys = (List<Keys>)typeof(Keyboard)
            .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public GameFixture()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "chalkboard-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            _thread = new Thread(() => { foreach (Action a in _work.GetConsumingEnumerable()) a(); });
            _thread.Start();
            Do(() =>
            {
                Game = new ChalkboardParkour();
                Game.RunOneFrame();
            });
        }

        public ChalkboardParkour Game { get; private set; }
        public string DataFolder { get; private set; }

        /// <summary>Runs the action on the game's thread and rethrows what it throws.</summary>
        public void Do(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Runs frames with the given keys held; stops early once until() is true.</summary>
        public void Frames(int count, Func<bool> until, params Keys[] held)
        {
            int ran = 0;
            Do(() =>
            {
                HeldKeys.Clear();
                HeldKeys.AddRange(held);
                while (ran < count && (until == null || !until()))
                {
                    // One update a frame, as fast as the machine goes.
                    Game.IsFixedTimeStep = false;
                    Game.RunOneFrame();
                    ran++;
                }
            });
        }

        public void Frames(int count, params Keys[] held)
        {
            Frames(count, null, held);
        }

        /// <summary>Holds the key for one frame, then releases it for one.</summary>
        public void Press(Keys key)
        {
            Frames(1, key);
            Frames(1);
        }

        /// <summary>The state on top of the game's stack, or null when the stack is empty.</summary>
        public States.GameState Top
        {
            get { return Field<List<States.GameState>>(Game, "_states").LastOrDefault(); }
        }

        /// <summary>Loads the menu through the loading screen, as the start and the states do.</summary>
        public States.GameState ToMenu()
        {
            Do(() => Game.ChangeState(new States.LoadingState(new States.MenuState())));
            Frames(100, () => Top is States.MenuState);
            return Top;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public void Dispose()
        {
            Do(() => Game.Dispose());
            _work.CompleteAdding();
            _thread.Join();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
