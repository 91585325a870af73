/*
 * Holds one sprite-sheet cell as a unit quad centred on the origin in the XY plane and draws it
 * with a BasicEffect, either as it is or mirrored horizontally. The constructor fills one vertex
 * array with two four-vertex quads: the first maps the cell normally, and the second swaps the
 * left and right texture coordinates. Both draw methods use the same six indices and pick a quad
 * by vertex offset 0 or 4.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ChalkboardParkour.Actors
{
    public class Frame
    {
        /// <summary>
        /// Two triangles, 0-1-2 and 0-2-3, over corners ordered bottom-left, top-left, top-right,
        /// bottom-right.
        /// </summary>
        static int[] _indices = { 0, 1, 2, 0, 2, 3 };
        private VertexPositionTexture[] _vertices;

        // Render a quad from -0.5 to 0.5 in the xy plane, with texture coords that only look at part of a texture.
        public Frame(Vector2 textureStart, Vector2 textureEnd)
        {
            this._vertices = new VertexPositionTexture[]{
                // regular ===================
                new VertexPositionTexture
                {
                    // Bottom corners take textureEnd.Y and top corners take textureStart.Y,
                    // because texture V grows downwards while position Y grows upwards.
                    Position = new Vector3(-0.5f, -0.5f, 0),
                    TextureCoordinate = new Vector2(textureStart.X, textureEnd.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(-0.5f, 0.5f, 0),
                    TextureCoordinate = new Vector2(textureStart.X, textureStart.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(0.5f, 0.5f, 0),
                    TextureCoordinate = new Vector2(textureEnd.X, textureStart.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(0.5f, -0.5f, 0),
                    TextureCoordinate = new Vector2(textureEnd.X, textureEnd.Y)
                },
                // flipped along x =========
                new VertexPositionTexture
                {
                    Position = new Vector3(-0.5f, -0.5f, 0),
                    TextureCoordinate = new Vector2(textureEnd.X, textureEnd.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(-0.5f, 0.5f, 0),
                    TextureCoordinate = new Vector2(textureEnd.X, textureStart.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(0.5f, 0.5f, 0),
                    TextureCoordinate = new Vector2(textureStart.X, textureStart.Y)
                },
                new VertexPositionTexture
                {
                    Position = new Vector3(0.5f, -0.5f, 0),
                    TextureCoordinate = new Vector2(textureStart.X, textureEnd.Y)
                },
            };
        }

        public void Draw(BasicEffect effect, Texture2D texture)
        {
            // The effect's texture is swapped only for this draw and is put back afterwards, so
            // other users of the same effect see it unchanged.
            var oldTexture = effect.Texture;
            effect.Texture = texture;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                effect.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertices, 0, 4, _indices, 0, 2);
            }
            effect.Texture = oldTexture;
        }

        public void DrawFlippedX(BasicEffect effect, Texture2D texture)
        {
            var oldTexture = effect.Texture;
            effect.Texture = texture;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Base vertex 4 selects the mirrored quad; the indices still run 0 to 3 and are
                // offset onto vertices 4 to 7.
                effect.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertices, 4, 4, _indices, 0, 2);
            }
            effect.Texture = oldTexture;
        }
    }
}
