/*
 * Models a climbable pipe attached to a building. The pipe is 0.2 wide and almost as tall as the
 * building. At load time its sprite is built once in an offscreen render target from a top cap, a
 * bottom cap and tiled line segments. Create turns it into a static sensor body placed against the
 * building's lower-X side. Until that body exists, Position is worked out from the building
 * instead.
 */
using ChalkboardParkour.Managers;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChalkboardParkour.Actors
{
    class Pipe : Actor, IClimbable
    {
        private Building _attachedBuilding;

        private Vector2 _size;
        
        public Pipe(Building b)
        {
            _attachedBuilding = b;
            // The building's height is read once here, so later changes to the building's size
            // don't resize the pipe.
            _size = new Vector2(0.2f, b.Size.Y * 0.99f);
        }

        private Vector2 SpriteSize
        {
            get
            {
                // The sprite is 100 pixels per world unit. A 0.2 by 4.95 pipe gives a 20 by 495
                // pixel texture.
                return 100f * Size;
            }
        }

        private static SpriteBatch Batch
        {
            get
            {
                return Singleton<GraphicsManager>.Instance.SpriteBatch;
            }
        }

        protected override void LoadSprite()
        {
            // The float size is truncated to whole pixels for the render target.
            RenderTarget2D pipeImage = new RenderTarget2D(Singleton<GraphicsManager>.Instance.GraphicsDevice, (int)SpriteSize.X, (int)SpriteSize.Y);
            Texture2D top = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/pipetop");
            Texture2D bottom = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/pipebottom");
            Texture2D line = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/verticalline");
            Color color = new Color(255, 255, 192);
            GraphicsDevice device = Singleton<GraphicsManager>.Instance.GraphicsDevice;
            
            device.SetRenderTarget(pipeImage);

            Batch.Begin();
            device.Clear(Color.Transparent);
            Batch.Draw(top, new Rectangle(0,0,16,16), color);
            Batch.Draw(bottom, new Rectangle(0, (int)SpriteSize.Y-16, 16, 16), color);
            // Line segments 256 pixels tall are tiled from y=16 down. For a 495 pixel texture they
            // start at 16 and 272, and the render target clips the second one at its bottom edge.
            for (int i = 16; i < SpriteSize.Y; i += 256)
            {
                Batch.Draw(line, new Rectangle(0, i, 16, 256), color);
            }
            Batch.End();
            
            // The back buffer is restored before the finished texture is wrapped in a sprite.
            device.SetRenderTarget(null);

            Sprite = Singleton<SpriteFactory>.Instance.FromTexture(pipeImage);
        }

        public override Vector2 Size
        {
            get { return _size; }
        }

        public override Vector2 Position
        {
            get
            {
                // Body is null before Create, so the pipe can still report where it will sit.
                if (Body != null)
                {
                    return Body.Position;
                }
                else
                {
                    return BuildPosition();
                }
            }
        }

        public override void Create()
        {
            base.Create();
            CreatePolygonFixture(1f);
            Body.BodyType = BodyType.Static;
            Body.Position = BuildPosition();
            foreach (var fixture in Body.FixtureList)
            {
                fixture.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Climbable;
                fixture.CollisionFilter.CollidesWith = ChalkboardParkourCategory.Player | ChalkboardParkourCategory.PlayerHandSensor;
                fixture.Friction = 0;
                // As a sensor the pipe reports contact with the player or hand sensor for climbing
                // but exerts no collision response.
                fixture.IsSensor = true;
            }
        }

        private Vector2 BuildPosition()
        {
            // For a building centred at X=10 and 4 wide, this gives 10-2-0.1=7.9, so the pipe's
            // far edge touches the building at X=8.
            return new Vector2(_attachedBuilding.Position.X - _attachedBuilding.Size.X / 2f - Size.X / 2f,
                _attachedBuilding.Position.Y);
        }

        protected override string SpriteName
        {
            get { return "game/pipe"; }
        }
    }
}
