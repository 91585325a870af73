/*
 * Builds parallax scenery layers. Each Layer holds sprite items, the level and camera sizes, and a
 * Z depth running from -1 for the chalkboard to -0.1 for the footpath. Static factories assemble
 * the standard background, the ground strip, a random sun with clouds, and an optional footpath.
 * Load must run before any item's Sprite is read, because each LayerItem fetches its sprite from
 * the shared factory only when loaded.
 */
using System.Collections.Generic;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Levels
{
    public class Layer
    {
        private List<LayerItem> _items = new List<LayerItem>();

        public Layer()
        {
            CameraSize = Vector2.One;
        }

        public void Load()
        {
            foreach (var item in Items)
            {
                item.Load();
            }
        }

        public Vector2 Size { get; set; }
        public Vector2 CameraSize { get; set; }

        public List<LayerItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public float Z { get; set; }

        /// <summary>
        /// The list holds background, ground and clouds in that order; Footpath is not included and
        /// must be added separately.
        /// </summary>
        public static List<Layer> DefaultLayers(Vector2 levelSize, Vector2 cameraSize)
        {
            return new List<Layer>
                       {
                           Background(levelSize, cameraSize),
                           Ground(levelSize, cameraSize),
                           RandomCloudsAndSuch(levelSize, cameraSize)
                       };
        }

        /// <summary>
        /// The path tile is 3.2 units wide, so the repeat count across X is the level width divided
        /// by 3.2. A 64-wide level repeats it 20 times.
        /// </summary>
        public static Layer Footpath(Vector2 levelSize, Vector2 cameraSize)
        {
            return new Layer
                       {
                           Size = levelSize,
                           CameraSize = cameraSize,
                           Z = -0.1f,
                           Items = new List<LayerItem>
                                       {
                                           new LayerItem
                                               (
                                               "Scenery\\path", 
                                               new Vector2(1.6f, 0.2f),
                                               new Vector2(3.2f, 0.8f),
                                               new Vector2(levelSize.X / 3.2f, 1)
                                               )
                                       }
                       };
        }

        /// <summary>
        /// One board image the size of the camera, placed at half the camera size and lowered by
        /// one unit. Its texture repeats size / cameraSize times on each axis; a 64 by 12 level
        /// with a 16 by 9 camera repeats 4 by about 1.33.
        /// </summary>
        public static Layer Background(Vector2 size, Vector2 cameraSize)
        {
            return new Layer
                       {
                           Size = size,
                           CameraSize = cameraSize,
                           Z = -1,
                           Items = new List<LayerItem>
                                       {
                                           new LayerItem("Scenery\\chalkboard", 
                                                        cameraSize / 2 - Vector2.UnitY, 
                                                        cameraSize, 
                                                        size / cameraSize)
                                       }
                       };
        }

        public static Layer RandomCloudsAndSuch(Vector2 size, Vector2 cameraSize)
        {
            // Horizontal positions for the sun and clouds are drawn up to the level width
            // truncated to an integer.
            var maxX = (int) (size.X);

            var layerItems = new List<LayerItem>();

            // The 4-unit sun lands anywhere along the level, up to three units below its top edge.
            var position = new Vector2(MathUtils.RandomUpTo(maxX), size.Y - MathUtils.RandomBetween(0, 3));
            layerItems.Add(new LayerItem("Scenery\\sun", position, Vector2.One * 4));

            // Adds one cloud per two units of level width, rounded up. A 64-wide level gets 32
            // clouds and a 65-wide one gets 33, since i runs while below 32.5.
            for (var i = 0; i < size.X / 2; i++)
            {
                position = new Vector2(MathUtils.RandomUpTo(maxX), size.Y - MathUtils.RandomBetween(0, 3));
                // Width and height are drawn separately, so the clouds vary in aspect ratio.
                var cloudSize = new Vector2(MathUtils.RandomBetween(2, 3), MathUtils.RandomBetween(2, 3));
                layerItems.Add(new LayerItem("Scenery\\cloud1", position, cloudSize));
            }


            return new Layer
                       {
                           Size = size,
                           CameraSize = cameraSize,
                           Z = -0.9f,
                           Items = layerItems
                       };
        }

        /// <summary>
        /// The 256 by 16 pixel texture divided by 100 gives tiles of 2.56 by 0.16 units, and the
        /// strip repeats size.X / 2 times; a 64-wide level repeats it 32 times.
        /// </summary>
        public static Layer Ground(Vector2 size, Vector2 cameraSize)
        {
            var textureSize = new Vector2(256, 16);
            return new Layer
                       {
                           Size = size,
                           CameraSize = cameraSize,
                           Z = -0.8f,
                           Items = new List<LayerItem>
                                       {
                                           new LayerItem
                                               (
                                               "Scenery\\ground",
                                               new Vector2(1, 0), 
                                               textureSize / 100,
                                               new Vector2(size.X / 2, 1)
                                               )
                                       }
                       };
        }
    }

    public class LayerItem
    {
        public LayerItem(string spriteName, Vector2 position, Vector2 size, Vector2 textureRepeat)
        {
            SpriteName = spriteName;
            Position = position;
            Size = size;
            TextureRepeat = textureRepeat;
        }

        /// <summary>
        /// Leaves the texture unrepeated by passing (1, 1).
        /// </summary>
        public LayerItem(string spriteName, Vector2 position, Vector2 size)
            : this(spriteName, position, size, Vector2.One)
        {

        }

        public void Load()
        {
            // Passes the sprite name in both name slots, with one frame column and one row and no
            // animation table. Sprite stays null until this runs.
            Sprite = Singleton<SpriteFactory>.Instance.Load(SpriteName, SpriteName, 1, 1);
        }

        public Sprite Sprite { get; private set; }
        public string SpriteName { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 Size { get; set; }
        public Vector2 TextureRepeat { get; set; }
    }
}
