/*
 * Runs one level. It loads the level in numbered passes, plays a timed countdown with a camera
 * fly-over, steps physics and actors, and draws layers and actors through one BasicEffect. The
 * passes must run in order from 0, since later ones use the world, player, obstacles, finish flag
 * and effect that earlier ones create; LoadAll runs them all in one go. Start or
 * StartWithoutCountdown then sets Elapsed and CountdownStage. Update advances the clock, the
 * countdown cues and camera, or the world, until the player passes the finish line. End destroys
 * the actors and disposes the effect.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.DebugViews;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Levels;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace ChalkboardParkour.Managers
{
    public class Scene
    {
        // Shared constants
        public static readonly Vector2 CameraSize = new Vector2(19.2f, 10.8f);

        // Scene constants
        IList<Layer> _layers = new List<Layer>();
        /// <summary>
        /// Filled in pass 2 and emptied by End.
        /// </summary>
        IList<Actor> _obstacles = new List<Actor>();

        // Stuff loaded in passes
        Sound _music;
        Sound _three, _two, _one, _go;
        DebugViewXNA _debugView;
        BasicEffect _basicEffect;
        Decoration _finishFlag;
        Camera _camera;
        /// <summary>
        /// Kept across load passes, so each pass resumes actor creation where the previous one
        /// stopped.
        /// </summary>
        IEnumerator<Actor> _loadingEnumerator;

        // Normal game variables
        public Scene(ILevel level)
        {
            Elapsed = TimeSpan.FromSeconds(0);
            DebugMode = false;
            Level = level;
        }

        public ILevel Level { get; private set; }
        public Player Player { get; private set; }
        Vector2 OriginalCountdownCameraSize
        {
            get
            {
                // Uses the full level height at 16:9, plus one unit of width; a level 9 units high
                // gives 17 by 9.
                return new Vector2(Level.Size.Y * (16.0f / 9.0f) + 1, Level.Size.Y);
            }
        }

        public bool DebugMode { get; set; }
        public bool Finished { get; private set; }
        public TimeSpan Elapsed { get; set; }

        // Start the level and beginning countdown
        internal void Start()
        {
            MusicManager.Instance.Stop();            
            // Starts five seconds before zero: the camera flies over the level from -5, and the
            // cues fire at -3, -2, -1 and 0.
            Elapsed = TimeSpan.FromSeconds(-5.0f);

            _countdownCameraSize = OriginalCountdownCameraSize;
            // Stage 4 means no cue has played yet; Update starts the music once the stage reaches
            // 0.
            CountdownStage = 4;
        }

        // Jump straight in
        internal void StartWithoutCountdown(bool startMusic)
        {
            if (startMusic)
                MusicManager.Instance.PlayMusic(_music);

            Elapsed = TimeSpan.FromSeconds(0);

            _countdownCameraSize = CameraSize;
            // Stage 0 skips the countdown, so Update steps the world from the first frame.
            CountdownStage = 0;
        }

        internal void End()
        {
            // Actors includes the player and the finish flag, so all of them are destroyed before
            // the references are dropped.
            foreach (Actor a in Actors) a.Destroy();
            _obstacles.Clear();
            Player = null;
            _basicEffect.Dispose();
        }

        /// <summary>
        /// Yields the player first, then the obstacles in insertion order, then the finish flag.
        /// </summary>
        IEnumerable<Actor> Actors
        {
            get
            {
                yield return Player;

                foreach (Actor o in _obstacles)
                    yield return o;

                yield return _finishFlag;
            }
        }

        IEnumerable<Actor> NonPlayerActors
        {
            get
            {
                foreach (Actor o in _obstacles)
                    yield return o;

                yield return _finishFlag;
            }
        }

        int _numActorsPerLoadPass { get { return 50; } }
        public int NumPasses 
        {
            get
            {
                // Six passes cover the loading steps before the actors, and the rest create
                // actors. For example, 120 obstacles and the finish flag give 7 + 2 = 9 passes, so
                // passes 6 to 8 each create actors.
                return 7 + Level.Obstacles.Count() / _numActorsPerLoadPass;
            }
        }

        public void LoadAll()
        {
            for (int i = 0; i < NumPasses; i++) Load(i);
        }
        public float Load(int pass)
        {
            switch(pass)
            {
                case 0: LoadPhysics(); break;             // Physics must be first because everything hooks into it
                case 1: LoadPlayer(); break;              // Player must be second because the camera hooks into it
                case 2: AddObstacles(); break;            // Obstacles must be before loading actors
                case 3: LoadLayers(); break;              // Layers must be before the effect
                case 4: LoadEffect(); break;              // Effect must be before everything; everything hooks in
                case 5: LoadSounds(); break;
                default: LoadNonPlayerActors(); break;      // Actors depend on the effect
            }
            
            // Reports this pass's index over the total, so with 9 passes, pass 3 returns 0.33.
            return (float)pass / NumPasses;
        }

        void LoadNonPlayerActors()
        {
            // Lazilly load more actors each pass

            if (_loadingEnumerator == null)
                _loadingEnumerator = NonPlayerActors.GetEnumerator();

            // Creates up to 50 actors; once the enumerator is exhausted, any remaining passes do
            // nothing.
            for (int i = 0; i < _numActorsPerLoadPass; i ++)
                if (_loadingEnumerator.MoveNext())
                    _loadingEnumerator.Current.Create();
        }

        void LoadSounds()
        {
            _music = MusicManager.Instance.CreateMusic(Level.MusicResourceName, 0.2f);
            _three = SoundManager.Instance.CreateSound("Audio/Effects/three", 0.6f);
            _two = SoundManager.Instance.CreateSound("Audio/Effects/two", 0.6f);
            _one = SoundManager.Instance.CreateSound("Audio/Effects/one", 0.6f);
            _go = SoundManager.Instance.CreateSound("Audio/Effects/go", 0.6f);
        }

        void LoadEffect()
        {
            // Initialize the basic effect - only going to use the projection
            _basicEffect = new BasicEffect(Singleton<GraphicsManager>.Instance.GraphicsDevice);
            // With the identity projection, the world and view matrices alone map geometry to the
            // screen.
            _basicEffect.Projection = Matrix.Identity;
            _basicEffect.TextureEnabled = true;
            _basicEffect.VertexColorEnabled = false;
        }

        void LoadLayers()
        {
            // Load all of the layers
            foreach (Layer l in Level.Layers)
            {
                l.Load();
                _layers.Add(l);
            }

            // The flag is only constructed here, at x = Level.Finish; it is created in a later
            // pass along with the obstacles.
            _finishFlag = new Decoration("Game/flag", new Vector2(Level.Finish, 1.5f), new Vector2(1, 3));
        }

        void AddObstacles()
        {
            foreach (Actor o in Level.Obstacles)
                _obstacles.Add(o);
        }

        void LoadPlayer()
        {
            Player = Level.Player;
            Player.Load();
            Player.Create();

            // Load the camera, hooking it into the player           
            _camera = new Camera(this, CameraSize.X, CameraSize.Y);
        }

        void LoadPhysics()
        {
            // Anything extending from an Actor registers itself with the physics manager once it is created.
            // Must run before any actor is created, because actors register with the world created
            // here.
            Singleton<PhysicsManager>.Instance.Initialize(Level.Size);

            // DEBUG
            _debugView = new DebugViewXNA(Singleton<PhysicsManager>.Instance.World);
            // Built on the world just created, so it draws that world's fixtures when DebugMode is
            // on.
            _debugView.LoadContent(Singleton<GraphicsManager>.Instance.GraphicsDevice, Singleton<ContentLoader>.Instance.ContentManager);
        }
        
        public int CountdownStage { get; private set; }
        public bool InCountdown { get { return CountdownStage > 0; } }

        public void Update(float dt, InputState state)
        {
            // Update elapsed time
            if (!Finished) Elapsed = Elapsed.Add(TimeSpan.FromSeconds(dt));

            // The clock runs during the countdown too, which is what advances the stages and moves
            // the camera; it stops once Finished is set.
            if (InCountdown)
            {
                UpdateCountdown(dt);
                // The music starts on the frame the countdown reaches stage 0.
                if (!InCountdown) MusicManager.Instance.PlayMusic(_music);
            }
            else if (!Finished)
                UpdateWorld(dt, state);

            // Check for pause debug
            if (state.Pause)
            {
                // Puts the player back near the start at rest and sets the clock to -2 without
                // restarting the countdown, so play continues while the timer counts up from -2.
                Player.Body.Position = new Vector2(1, 0.9f);
                Player.Body.LinearVelocity = Vector2.Zero;
                Elapsed = TimeSpan.FromSeconds(-2);
                Finished = false;
            }

            // Determine if we're finished
            if (Player.Position.X > Level.Finish)
                Finished = true;
        }

        /// <summary>
        /// The else-if chain advances at most one stage per call, so after a long frame the
        /// remaining cues play on the following frames.
        /// </summary>
        void UpdateCountdown(float dt)
        {
            // Update camera
            UpdateCountdownCamera();

            // Update
            float elapsedSec = (float)Elapsed.TotalSeconds;
            if (CountdownStage == 4 && elapsedSec >= -3)
            {
                SoundManager.Instance.Play(_three);
                CountdownStage = 3;
            }
            else if (CountdownStage == 3 && elapsedSec >= -2)
            {
                SoundManager.Instance.Play(_two);
                CountdownStage = 2;
            }
            else if (CountdownStage == 2 && elapsedSec >= -1)
            {
                SoundManager.Instance.Play(_one);
                CountdownStage = 1;
            }
            else if (CountdownStage == 1 && elapsedSec >= 0)
            {
                SoundManager.Instance.Play(_go);
                CountdownStage = 0;
            }
        }

        Vector2 _countdownCameraPosition;
        Vector2 _countdownCameraSize;
        void UpdateCountdownCamera()
        {
            // Maps the clock to a pan value: -5 s gives 1 (the far end of the level), -2 s gives
            // 0.25 and -1 s gives 0, after which the camera follows the player.
            float pan = (-((float)Elapsed.TotalSeconds + 1) / 4.0f);

            // Has it expired yet?            
            _countdownCameraSize = OriginalCountdownCameraSize;
            if (pan <= 0)
            {
                _countdownCameraSize = CameraSize;
                _countdownCameraPosition = GetPlayerCameraPosition(CameraSize);
            }
            else if (pan < 0.25f) // 0.25 - 0 (end of world view)
            {
                // t falls from 1 at -2 s to 0 at -1 s, so size and position blend from the
                // overview at offset 0.25 to the player view, matching both neighbouring phases
                // without a jump.
                float t = pan * 4;

                // First quarter: settle and move to the player
                _countdownCameraSize = (1 - t) * CameraSize + t * OriginalCountdownCameraSize;

                // End
                Vector2 end = GetCountdownCameraOffset ( 0.25f );
                Vector2 beginning = GetPlayerCameraPosition(_countdownCameraSize);

                // Move to the offset for 0.25
                _countdownCameraPosition = (1 - t) * beginning + t * end;                
            }
            else
            {
                // Pan the countdown camera across the level
                _countdownCameraPosition = GetCountdownCameraOffset(pan);
                // Between -5 and -2 s the camera slides from the level's far end back toward its
                // start.
                Camera.ClampTo(ref _countdownCameraPosition, _countdownCameraSize, Level.CameraBounds);
            }
        }

        /// <summary>
        /// Interpolates the view centre so its left edge is at 0 for offset 0 and its right edge at
        /// the level's width for 1; for a 100 by 9 level, 0.25 gives x = 29.25 and y = 3.5.
        /// </summary>
        Vector2 GetCountdownCameraOffset ( float cameraOffset )
        {
            // Second quarter: slide the x ordinate from -1 to Width - 1
            float x = (1-cameraOffset) * OriginalCountdownCameraSize.X / 2 +
                    cameraOffset * (Level.Size.X - OriginalCountdownCameraSize.X / 2);

            // Y on the bottom
            return new Vector2(x, OriginalCountdownCameraSize.Y / 2 -1);
        }

        Vector2 GetPlayerCameraPosition(Vector2 cameraSize)
        {
            Vector2 playerPosition = Player.Position;
            Camera.ClampTo(ref playerPosition, cameraSize, Level.CameraBounds);
            return playerPosition;
        }

        void UpdateWorld(float dt, InputState state)
        {
            // Update physics
            Singleton<PhysicsManager>.Instance.World.Step(dt);

            // Have enemies update first because some AI may need to hook into state
            foreach (Actor o in _obstacles) o.Update(dt, state);

            // Update the player
            Player.Update(dt, state);
        }
        
        public void Draw(GameTime time)
        {
            RenderLayers();
            AlignViewMatrix();

            // Layers draw first, then actors sorted by Z so that lower Z draws earlier; with depth
            // testing off, this order decides overlap.
            foreach (Actor a in Actors.OrderBy(r => r.Z))
                a.Draw(_basicEffect);

            // Debug stuff
            if (DebugMode)
            {
                // The debug view gets an identity projection and the scene's own view, so its
                // shapes line up with the actors.
                Matrix projection = Matrix.Identity;
                Matrix view = _basicEffect.View;
                _debugView.RenderDebugData(ref projection, ref view);
            }
        }

        void AlignViewMatrix()
        {
            // During the countdown the fly-over camera supplies the view; after it, the
            // player-following camera does.
            if (InCountdown)
                _basicEffect.View = Camera.CreateViewMatrix(_countdownCameraPosition, _countdownCameraSize);
            else
                _basicEffect.View = _camera.GetViewMatrix();
        }

        void RenderLayers()
        {
            foreach (Layer ll in _layers.OrderBy(l => l.Z))
            {
                AlignViewMatrix();
                foreach (LayerItem l in ll.Items)
                {
                    Matrix scale = Matrix.CreateScale(l.Size.X, l.Size.Y, 1);
                    // Tiles each item TextureRepeat times on each axis, one Size apart; an item at
                    // (0, 0) with Size (4, 2) and repeat (3, 1) draws at x 0, 4 and 8.
                    for (int i = 0; i < l.TextureRepeat.X; i ++ )
                        for (int j = 0; j < l.TextureRepeat.Y; j ++)
                        {                            
                            Vector2 position = l.Position + l.Size * new Vector2(i, j);
                            Matrix translate = Matrix.CreateTranslation(position.X, position.Y, ll.Z);
                            // Scale comes before translation because XNA multiplies row vectors
                            // left to right, so each tile is sized and then moved to its place at
                            // the layer's Z.
                            _basicEffect.World = scale * translate;
                            l.Sprite.Draw ( _basicEffect );
                        }
                }
            }
        }
    }
}
