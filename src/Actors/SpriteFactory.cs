/*
 * Loads sprites through ContentLoader, keeping at most one texture and one template sprite per
 * asset name, and hands back a copy of the template on each request. FromTexture builds a
 * single-frame sprite without touching either cache.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Actors
{
    /// <summary>
    /// Caches textures and sprites by asset name, handing out a fresh copy each time so frame times
    /// are not shared.
    /// </summary>
    public class SpriteFactory : Singleton<SpriteFactory>
    {
        public Sprite Load(string spriteName, string assetName, int cols, int rows)
        {
            return Load(spriteName, assetName, cols, rows, null);
        }

        public Sprite Load(string spriteName, string assetName, int cols, int rows, Dictionary<string, Animation> animations)
        {
            // A null set becomes one looping animation of a single frame at 1 fps.
            if (animations == null)
            {
                animations = CreateDefaultAnimationSet();
            }
            Sprite sprite;
            // Sprites are cached by asset name, like the textures.
            if (_sprites.ContainsKey(assetName))
            {
                sprite = _sprites[assetName];
            }
            else
            {
                if (!_textures.ContainsKey(assetName))
                {
                    _textures[assetName] = ContentLoader.Instance.Load<Texture2D>(assetName);
                }
                sprite = new Sprite(_textures[assetName], cols, rows, animations);
                _sprites[assetName] = sprite;
            }
            return new Sprite(sprite);
        }

        static Dictionary<string, Animation> CreateDefaultAnimationSet()
        {
            return new Dictionary<string, Animation>()
            {
                {"Default", Animation.Default}
            };
        }

        public Sprite FromTexture(Texture2D texture)
        {
            return new Sprite(texture, 1, 1, CreateDefaultAnimationSet());
        }

        Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
        private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
    }
}
