/*
 * Scenery actor whose sprite name, position and size are fixed at construction. It reports the
 * stored position instead of its body's. The empty body it creates in the shared world therefore
 * only supplies the rotation that Draw reads.
 */
using ChalkboardParkour.Managers;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors
{
    class Decoration : Actor
    {
        private string _spriteName;
        private Vector2 _position;
        private Vector2 _size;
        public Decoration(string spriteName, Vector2 position, Vector2 size)
        {
            _spriteName = spriteName;
            _size = size;
            _position = position;
            
            Body = new FarseerPhysics.Dynamics.Body(Singleton<PhysicsManager>.Instance.World);
        }

        protected override string SpriteName
        {
            get { return _spriteName ; }
        }

        public override Vector2 Size
        {
            get { return _size; }
        }

        public override Vector2 Position
        {
            get
            {
                return _position;
            }
        }
    }
}
