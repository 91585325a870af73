/*
 * Holds the game's ContentManager, set by Initialize, and wraps its Load so a null result becomes
 * an ArgumentException naming the asset.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace ChalkboardParkour.Managers
{
    class ContentLoader : Singleton<ContentLoader>
    {
        // Services
        ContentManager _contentManager;
        public ContentManager ContentManager { get { return _contentManager; } }
        public void Initialize(ContentManager contentManager)
        {
            _contentManager = contentManager;
        }

        // Responses
        public T Load<T>(string name) where T : class
        {
            // Initialize must have run first; before that _contentManager is null.
            var result = _contentManager.Load<T>(name);
            if (result == null) throw new ArgumentException("Cannot load '" + name + "', resource not found", "name");
            return result;
        }
    }
}
