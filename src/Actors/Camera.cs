using Microsoft.Xna.Framework;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Managers;
using ChalkboardParkour.Levels;

namespace ChalkboardParkour.Actors
{
    /// <summary>
    /// A 2D orthographic camera that centres on the player, clamped to the level's camera bounds.
    /// </summary>
    class Camera
    {
        #region Instance fields
        Scene _scene;
        Vector2 _cameraSize;
        #endregion

        
        public Camera(Scene scene, float width, float height)
        {
            _scene = scene;
            _cameraSize = new Vector2(width, height);
        }


        #region Static methods

        /// <summary>
        /// The position is the centre of the view. It is clamped so the view edges stay inside the
        /// bounds; on an axis where the view is wider than the bounds, it is centred on the bounds
        /// instead.
        /// </summary>
        public static void ClampTo(ref Vector2 position, Vector2 cameraSize, Rectangle bounds)
        {
            var halfSize = cameraSize / 2.0f;

            // If camera is smaller than bounds horizontally, clamp it
            if (cameraSize.X <= bounds.Width)
            {
                if (position.X < bounds.X + halfSize.X)
                {
                    position.X = bounds.X + halfSize.X;
                }
                else if (position.X > bounds.X + bounds.Width - halfSize.X)
                {
                    position.X = bounds.X + bounds.Width - halfSize.X;
                }
            }
            else // Otherwise center it
            {
                position.X = bounds.X + bounds.Width / 2.0f;
            }


            // If camera is smaller than bounds vertically, clamp it
            if (cameraSize.Y <= bounds.Height)
            {
                if (position.Y < bounds.Y + halfSize.Y)
                {
                    position.Y = bounds.Y + halfSize.Y;
                }

                // This is not an else-if. If the bounds are barely taller than the view, the top
                // clamp wins because it runs second.
                if (position.Y > bounds.Y + bounds.Height - halfSize.Y)
                {
                    position.Y = bounds.Y + bounds.Height - halfSize.Y;
                }
            }
            else // Otherwise center it
            {
                position.Y = bounds.Y + bounds.Height / 2.0f;
            }
        }

        public Matrix GetViewMatrix()
        {
            Vector2 position = GetCameraPosition();
            return CreateViewMatrix(position, _cameraSize);
        }

        private Vector2 GetCameraPosition()
        {
            Vector2 position = _scene.Player.Position;
            ClampTo(ref position, _cameraSize, _scene.Level.CameraBounds);
            return position;
        }

        // Gets a view matrix for a parallax layer
        // Provide the size of the layer. The _cameraSize should be same
        // but will be scaled here.
        public Matrix GetLayerViewMatrix(Vector2 layerSize, Vector2 _layerCameraSize)
        {
            Vector2 cameraPosition = GetCameraPosition();

            // Ratio of distance covered by camera
            // E.g. if camera halfway, x = 0.5f
            Vector2 normalizedPosition = 
                (cameraPosition - _cameraSize / 2f) / (_scene.Level.Size - _cameraSize);

            // This maps 0..1 onto the layer's range of view centres, so the layer view never goes
            // past the layer edges.
            Vector2 layerPosition = normalizedPosition * (layerSize - _layerCameraSize) +
                _layerCameraSize / 2;
            
            return CreateViewMatrix(layerPosition, _layerCameraSize);
        }

        public static Matrix CreateViewMatrix(Vector2 position, Vector2 cameraSize)
        {
            Vector2 halfSize = cameraSize / 2.0f;
            // Near and far are -1 and 1 because all of the drawing is flat 2D at z 0.
            return Matrix.CreateOrthographicOffCenter(
                position.X - halfSize.X, position.X + halfSize.X,
                position.Y - halfSize.Y, position.Y + halfSize.Y, -1, 1);
        }

        #endregion


    }
}
