/*
 * Builds a static building obstacle whose size in meters comes from its floor count: 2.4 m per
 * floor plus one for the ground floor. LoadSprite draws the texture at 100 pixels per meter into
 * an offscreen target, in passes for outline, windows, balconies and ground floor. Create adds a
 * rectangular collision body and small sensor fixtures at both side edges, one pair for the
 * full-height level and one pair per balcony level. Each sensor carries a MountPoint as user data,
 * holding a world position, a facing side and whether climbing up is allowed.
 */
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;

namespace ChalkboardParkour.Actors
{
    class Building : Actor
    {
        const int WindowWidth = 150;
        const int WindowPaddingWidth = 25;

        Vector2 _initialPosition;
        int _numBalconies, _numFloors;
        bool _emptyGroundFloor;

        Vector2 _size;

        public Building(float xPosition, float width, int numFloors, bool hasBalconies)
            : this(xPosition, width, numFloors, hasBalconies, false, new int[0]) { }
        /// <summary>
        /// Floor indices that get neither a drawn balcony nor balcony mount points; rendering and
        /// physics reach this list through different index mappings.
        /// </summary>
        List<int> _floorsWithoutBalcony = new List<int>();
        public Building(float xPosition, float width, int numFloors = 0, bool hasBalconies = true, bool emptyGroundFloor = false, params int[] floorsWithoutBalcony)
        {
            _floorsWithoutBalcony.AddRange(floorsWithoutBalcony);
            _emptyGroundFloor = emptyGroundFloor; 
            // An empty ground floor also puts floor 0 on the skip list, unless it is already
            // there.
            if (_emptyGroundFloor && !_floorsWithoutBalcony.Contains(0)) _floorsWithoutBalcony.Add(0);
            // Size is in meters
            _size = new Vector2(width, 2.4f * (numFloors + 1));
            // Position is center, a bit up to account for the floor
            _initialPosition = new Vector2(xPosition, _size.Y / 2.0f);
            // With balconies there is one per floor; without, the count is zero and both balcony
            // loops do nothing.
            _numBalconies = hasBalconies ? numFloors : 0;
            _numFloors = numFloors;
        }
        protected override string SpriteName { get { return "Game/building"; } }
        static int WindowTileWidth { get { return 200; } }
        static SpriteBatch Batch { get { return Singleton<GraphicsManager>.Instance.SpriteBatch; } }
        /// <summary>
        /// 100 pixels per meter, e.g. a 4 m wide, four-floor building (12 m tall) gives a 400 by
        /// 1200 texture.
        /// </summary>
        Vector2 SpriteSize { get { return 100 * Size; } }
        /// <summary>
        /// Pixel height of one floor, ground floor included: 1200 / (4 + 1) = 240 in the example
        /// above.
        /// </summary>
        int FloorSpriteHeight { get { return (int)SpriteSize.Y / (_numFloors + 1); } }
        protected override void LoadSprite()
        {
            // Drawing goes into a texture sized to the sprite, which then becomes the sprite; the
            // target is reset to null afterwards so later drawing returns to the screen.
            var renderTarget = new RenderTarget2D(Singleton<GraphicsManager>.Instance.GraphicsDevice,
                                                  (int)SpriteSize.X, (int)SpriteSize.Y);
            var graphics = Singleton<GraphicsManager>.Instance.GraphicsDevice;
            graphics.SetRenderTarget(renderTarget);

            Batch.Begin();
            // Clearing after the target switch keeps every undrawn pixel transparent.
            graphics.Clear(Color.Transparent);
            RenderBuildingOutline();
            RenderWindows();
            RenderBalconies();
            RenderGroundFloor();
            Batch.End();
            graphics.SetRenderTarget(null);

            Sprite = Singleton<SpriteFactory>.Instance.FromTexture(renderTarget);
        }
        void RenderBuildingOutline()
        {
            Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/verticalline");

            //Top
            DrawHorizontalLine(0, 16);
            //Left
            DrawVerticalLine(0, 16);
            //Right
            DrawVerticalLine((int)SpriteSize.X - 16, 16);
        }

        void DrawHorizontalLine(int y, int height)
        {
            var tex = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/horizontalline");
            // Tiles 256-pixel segments across the full width; the last segment may extend past the
            // edge.
            for (int i=0; i < SpriteSize.X; i += 256) {
                var rect = new Rectangle(i, y, 256, height);
                Batch.Draw(tex, rect, Color.White);
            }
        }

        void DrawVerticalLine(int x, int width)
        {
            var tex = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/verticalline");
            for (int i = 0; i < SpriteSize.Y; i += 256) {
                var rect = new Rectangle(x, i, width, 256);
                Batch.Draw(tex, rect, Color.White);
            }
        }

        void RenderGroundFloor()
        {
            if (_emptyGroundFloor) {
                RenderEmptyGroundFloor();
            } else {
                RenderDoor();
            }
        }

        void RenderEmptyGroundFloor()
        {
            // The 16-pixel line ends exactly one floor height above the bottom of the texture,
            // marking the top of the open ground floor.
            DrawHorizontalLine((int)SpriteSize.Y - FloorSpriteHeight - 16, 16);
        }

        void RenderDoor()
        {
            var texture = Singleton<ContentLoader>.Instance.Load<Texture2D>(
                _emptyGroundFloor ? "Game/nodoor" : "Game/door");
            // A 200-pixel square, centred horizontally and resting on the bottom edge.
            Batch.Draw(texture, new Rectangle((int)SpriteSize.X / 2 - 100, (int)SpriteSize.Y - 200, 200, 200), Color.Green);
        }

        void RenderBalconies()
        {
            var texture = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/balconyend");
            var repeatable = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/balconyrepeat");
            var color = new Color(255, 255, 192); // Dull the details a bit
            for (int i = 0; i < _numBalconies; i++) {
                // Row i counts down from the top of the texture, so it is converted to floor index
                // _numBalconies - i - 1 before checking the skip list.
                if (_floorsWithoutBalcony.Contains(_numBalconies - i - 1)) continue;

                for (int j=0; j < (int)SpriteSize.X; j++) {
                    var rect = new Rectangle(j * 54, 140 + i * FloorSpriteHeight, 54, 100);
                    Batch.Draw(repeatable, rect, color);
                }
                var r  = new Rectangle(0, 140 + i * FloorSpriteHeight, 8, 100);
                Batch.Draw(texture, r, color);
                // The right end cap is mirrored and placed 9 pixels in from the right edge.
                r = new Rectangle((int)SpriteSize.X - 9, 140 + i * FloorSpriteHeight, 8, 100);
                Batch.Draw(texture, r, null, color, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
            }
        }
        void RenderWindows()
        {
            var texture = Singleton<ContentLoader>.Instance.Load<Texture2D>("Game/window");
            Rectangle r;
            // Windows fill 200-pixel tiles after 50 pixels are held back, and the leftover is
            // split as side padding: at 400 pixels wide, (400 - 50) / 200 = 1 window and (400 -
            // 200) / 2 = 100 padding, so the window starts at 100 + 25 = 125.
            var windowsPerFloor = ((int)SpriteSize.X - 50) / WindowTileWidth;
            var horizontalPadding = ((int)SpriteSize.X - windowsPerFloor * WindowTileWidth) / 2;
            // Only _numFloors rows get windows, leaving the bottom floor band to the ground-floor
            // pass.
            for (int floor = 0; floor < _numFloors; floor++) {
                for (int window = 0; window < windowsPerFloor; window++) {
                    r = new Rectangle(
                        horizontalPadding + WindowPaddingWidth + window * WindowTileWidth,
                        50 + floor * FloorSpriteHeight,
                        WindowWidth,
                        100);
                    Batch.Draw(texture, r, Color.SkyBlue);
                }
            }
        }

        public override Vector2 Size { get { return _size; } }
        /// <summary>
        /// Before Create has made a body, the position computed in the constructor is reported.
        /// </summary>
        public override Vector2 Position { get { return Body == null ? _initialPosition : Body.Position; } }

        public override void Create()
        {
            base.Create();

            var bodyHeight = Size.Y;
            var bodyOffset = Vector2.Zero;
            // With an open ground floor the box is 2.4 m shorter and shifted 1.2 m, so its
            // positive-Y edge stays put and the band at the negative-Y side has no collision.
            if (_emptyGroundFloor) { 
                bodyHeight -= 2.4f;
                bodyOffset = new Vector2(0, 1.2f);
            }

            Body = BodyFactory.CreateBody(Singleton<PhysicsManager>.Instance.World, _initialPosition, this);
            Body.BodyType = BodyType.Static;
            FixtureFactory.CreateRectangle(Size.X, bodyHeight, 1f, bodyOffset, Body, this);
            foreach (var f in Body.FixtureList) {
                f.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Building;
                // Building fixtures collide only with the player category.
                f.CollisionFilter.CollidesWith = ChalkboardParkourCategory.Player;
                f.Friction = 0;
            }

            // Ground level mount
            CreateMountPoint(Size.Y, true, true);
            CreateMountPoint(Size.Y, true, false);

            // Balcony mounts
            for (int balconyLevel = 0; balconyLevel < _numBalconies; balconyLevel++) {
                if (_floorsWithoutBalcony.Contains(balconyLevel)) continue;
                // Balcony levels divide the height evenly, plus 0.2 m; e.g. with 4 floors and 12 m
                // height, level 0 sits at 12 / 5 + 0.2 = 2.6 m.
                var mountPointY = (1 + balconyLevel) * Size.Y / (_numBalconies + 1) + 0.2f;
                CreateMountPoint(mountPointY, false, true);
                CreateMountPoint(mountPointY, false, false);
            }
        }

        private void CreateMountPoint(float mountPointY, bool mountable, bool leftFacing)
        {
            // X is the left or right side edge; Y converts mountPointY, measured from the
            // negative-Y edge, into body coordinates, so Size.Y lands on the positive-Y edge.
            var mountX = Size.X / 2.0f * (leftFacing ? -1 : 1);
            var localPosition = new Vector2(mountX, -Size.Y / 2 + mountPointY);
            Shape mountShape = new PolygonShape(PolygonTools.CreateRectangle(0.2f, 0.2f, localPosition, 0), 1);
            // Position is already the body's position here, so the stored point is in world
            // coordinates.
            var mf = Body.CreateFixture(mountShape, new MountPoint(Position + localPosition, mountable, leftFacing));
            mf.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.MountPoint;
            mf.CollisionFilter.CollidesWith = ChalkboardParkourCategory.PlayerHandSensor;
            // As a sensor it reports overlaps with the hand sensor without pushing the player.
            mf.IsSensor = true;
        }
    }

    // Represents a mounting or vault point on a building
    public class MountPoint : IMountableOrVaultable
    {
        public bool LeftFacing { get; set; }
        public Vector2 Position { get; set; }
        /// <summary>
        /// True for the full-height mount points and false for balcony ones, as set in Create.
        /// </summary>
        public bool CanClimbUp { get; set; }

        public MountPoint(Vector2 position, bool canClimbUp, bool leftFacing)
        {
            Position = position;
            CanClimbUp = canClimbUp;
            LeftFacing = leftFacing;
        }
    }
}
