/*
 * Base class for drawable physics actors. Each actor names a sprite, a size and its animations,
 * and loads that sprite once through the shared sprite factory. It can build a Farseer body in
 * several shapes, and the first fixture's body becomes the actor's Body. Create loads on first
 * use, while Update and Destroy do nothing at this level. Draw builds a world matrix from Size,
 * the body's position and rotation and Z, then draws the current animation, mirrored when
 * ReverseDirection is set. Position defaults to the body position, so Body must be assigned before
 * Position, LowerLeft or Draw are read.
 */
using System.Collections.Generic;
using ChalkboardParkour.Managers;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Actors
{
    public abstract class Actor : PhysicsObject
    {
        protected bool ReverseDirection { get; set; }
        public virtual Vector2 Position { get { return Body.Position; } }
        public Sprite Sprite { get; protected set; }

        protected abstract string SpriteName { get; }
        public virtual string CurrentAnimationKey { get { return "Default"; } }
        public virtual float Z { get { return 0; } }

        public abstract Vector2 Size { get; }
        protected virtual int NumFrameRows { get { return 1; } }
        protected virtual int NumFrameCols { get { return 1; } }

        /// <summary>
        /// Builds a new dictionary on every read. The default has one entry keyed "Default", the
        /// key CurrentAnimationKey returns.
        /// </summary>
        public virtual Dictionary<string, Animation> Animations
        {
            get
            {
                return new Dictionary<string, Animation>
                           {
                               {"Default", new Animation(1, 1.0f, false)}
                           };
            }
        }

        /// <summary>
        /// Treats Position as the centre: Position (3, 1) with Size (2, 2) gives (2, 0).
        /// </summary>
        public Vector2 LowerLeft { get { return Position - Size / 2; } }

        protected bool Loaded { get; private set; }

        public virtual void Load()
        {
            LoadSprite();
            Loaded = true;
        }

        protected virtual void LoadSprite()
        {
            // The asset name is the sprite cache key, so all actors with one SpriteName share one
            // loaded sprite.
            Sprite = Singleton<SpriteFactory>.Instance.Load(GetType().Name, SpriteName, NumFrameCols, NumFrameRows, Animations);
        }

        /// <summary>
        /// Loads only if Load has not already run, so an earlier explicit Load is not repeated.
        /// </summary>
        public virtual void Create()
        {
            if (!Loaded)
                Load();
        }

        public virtual void Destroy() { }
        public virtual void Update(float dt, InputState state) { }

        public virtual void Draw(BasicEffect effect)
        {
            // XNA uses row vectors, so the leftmost matrix applies first. The unit quad is scaled
            // to Size, rotated about its centre by the body angle, then moved to Position at depth
            // Z.
            var scaleMatrix = Matrix.CreateScale(Size.X, Size.Y, 1);
            var translateMatrix = Matrix.CreateTranslation(Position.X, Position.Y, Z);
            var rotationMatrix = Matrix.CreateRotationZ(Body.Rotation);
            effect.World = scaleMatrix * rotationMatrix * translateMatrix;

            if (ReverseDirection)
                Sprite.DrawFlippedX(effect, CurrentAnimationKey);
            else
                Sprite.Draw(effect, CurrentAnimationKey);
        }

        protected Fixture SetupBasicPhysics(float density, Vector2 position, BodyType bodyType)
        {
            // Replaces any existing Body with a new one in the shared physics world, placed at the
            // given position with the given body type.
            Body = new Body(Singleton<PhysicsManager>.Instance.World)
                       {
                           Position = position,
                           BodyType = bodyType
                       };
            // The last argument is the shape's density, here fixed at 1.
            Shape shape = new PolygonShape(GetVerticesFromSize(), 1);

            var fixture = new Fixture(Body, shape);
            return fixture;
        }

        protected Vertices GetVerticesFromSize()
        {
            // The rectangle has half-extents Size / 2 and is centred at Size / 2, so it spans from
            // (0, 0) to Size in body space. For example, Size (2, 1) gives corners (0, 0) and (2,
            // 1).
            return PolygonTools.CreateRectangle(Size.X / 2, Size.Y / 2, Size / 2, 0);
        }

        protected List<Fixture> CreateDecomposedFixtures(float density)
        {
            // Reads every pixel of the sprite texture so that Farseer can trace an outline polygon
            // from the pixel data.
            var texture = Sprite.Texture;
            var data = new uint[texture.Width * texture.Height];
            texture.GetData(data);
            
            var verts = PolygonTools.CreatePolygon(data, texture.Width, texture.Height, true);
            // Pixels become world units at 100 per unit, with Y negated because texture rows grow
            // downward. The translation then centres the shape: for Size (2, 1) and a 200 by 100
            // texture, x 0..200 becomes -1..1 and y 0..100 becomes 0.5..-0.5.
            var scale = new Vector2(0.01f, -0.01f);
            verts.Scale(ref scale);
            var translate = new Vector2(-Size.X / 2, Size.Y / 2);
            verts.Translate(ref translate);

            // Ear clipping splits the traced outline, which may be concave, into convex pieces,
            // because each Farseer polygon fixture must be convex.
            var triangulatedVertices = EarclipDecomposer.ConvexPartition(verts);
            var fixtures = FixtureFactory.CreateCompoundPolygon(Singleton<PhysicsManager>.Instance.World,
                                                                triangulatedVertices, 
                                                               1);

            // The compound polygon puts all pieces on one body, so the first fixture's body serves
            // as the actor's Body.
            Body = fixtures[0].Body;
            return fixtures;
        }

        protected List<Fixture> CreateCapsuleFixtures(float density)
        {
            // Passes Size.Y - Size.X and Size.X / 2 along with this actor; for Size (1, 3) these
            // are 2 and 0.5.
            var fixtures = PhysicsExtensions.CreateCapsule(Singleton<PhysicsManager>.Instance.World, Size.Y - Size.X, Size.X / 2, 1, this);
            Body = fixtures[0].Body;
            return fixtures;
        }

        protected Fixture CreatePolygonFixture(float density)
        {
            // Builds the rectangle through the factory with this actor as the last argument, then
            // takes the new fixture's body as Body.
            var fixture = FixtureFactory.CreateRectangle(Singleton<PhysicsManager>.Instance.World, 
                                                            Size.X, Size.Y, 1, this);
            Body = fixture.Body;
            return fixture;
        }
    }
}
