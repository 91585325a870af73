/*
 * Holds the graphics device, one shared SpriteBatch and the game's fonts, and bakes text and
 * textures into render targets. The static settings handler fixes a 1066 by 600 back buffer with
 * 4x multisampling. Initialize must run before the other members, since the batch and fonts stay
 * null until it loads them. Each render-to-target helper points the device at its target, runs its
 * own Begin and End, then sets the target to null so drawing returns to the back buffer; none may
 * be called while the shared batch is already begun.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using ChalkboardParkour.Actors;

namespace ChalkboardParkour.Managers
{
    class GraphicsManager : Singleton<GraphicsManager>
    {
        public GraphicsDevice GraphicsDevice { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public SpriteFont MessageFont { get; private set; }
        public SpriteFont ButtonFont { get; private set; }
        public SpriteFont TitleFont { get; private set; }
        public SpriteFont NewHighScoreFont { get; private set; }
        public SpriteFont HighScoreFont { get; private set; }
        public SpriteFont ScoreFont { get; private set; }
        public SpriteFont CopyrightFont { get; private set; }

        const int DisplayHeight = 600;
        const int DisplayWidth = 1066;
        internal static void OnPreparingDeviceSettings(object sender, Microsoft.Xna.Framework.PreparingDeviceSettingsEventArgs e)
        {
            // Set while the device is being prepared, before it exists; 1066 by 600 is close to
            // 16:9.
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferHeight = DisplayHeight;
            e.GraphicsDeviceInformation.PresentationParameters.BackBufferWidth = DisplayWidth;
            e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
        }

        public void Initialize(GraphicsDevice graphicsDevice)
        {
            // Stored first because the SpriteBatch is built on the device; the fonts then load by
            // asset name through the content loader's ContentManager.
            GraphicsDevice = graphicsDevice;
            SpriteBatch = new SpriteBatch(graphicsDevice);

            MessageFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/message");
            ButtonFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/button");
            TitleFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/title");
            NewHighScoreFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/newhighscore");
            HighScoreFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/highscore");
            ScoreFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/score");
            CopyrightFont = Singleton<ContentLoader>.Instance.ContentManager.Load<SpriteFont>("fonts/copyright");
        }

        public void PreRender()
        {
            // Depth testing is off, so later draws cover earlier ones and callers control overlap
            // by the order they draw in.
            GraphicsDevice.Clear(Color.Black);
            GraphicsDevice.BlendState = BlendState.AlphaBlend;
            GraphicsDevice.DepthStencilState = DepthStencilState.None;
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;
        }

        // Requires Begin
        public void Draw(Actor a)
        {
            // ToScreen scales the physics position to pixels, and the texture's top-left corner is
            // placed there.
            SpriteBatch.Draw(a.Sprite.Texture, a.Position.ToScreen(), Color.White);
        }

        public RenderTarget2D CreateTextureFromText(string text, Color color, SpriteFont font)
        {
            // Determine the size to fit the text in
            Vector2 size = font.MeasureString(text) + 10.0f * Vector2.One;
            // Text measuring 120 by 30 pixels gives a 130 by 40 target; the text is drawn at the
            // origin, so the spare room is on the right and bottom.
            return CreateTextureFromText(text, color, font, size);
        }

        public RenderTarget2D CreateTextureFromText(string text, Color color, SpriteFont font, Vector2 size)
        {
            // The size is truncated to whole pixels.
            RenderTarget2D texture = new RenderTarget2D(GraphicsDevice, (int)size.X, (int)size.Y);
            RenderTextToRenderTarget(texture, text, font, color, true);
            return texture;
        }

        public RenderTarget2D CreateTextureFromTextureAndText(Texture2D texture, string text, SpriteFont font, Color fontColor)
        {
            RenderTarget2D newTexture = new RenderTarget2D(GraphicsDevice, texture.Bounds.Width, texture.Bounds.Height);
            Vector2 dim = font.MeasureString(text);
            // Centres the text: a 200 by 60 texture with text measuring 100 by 20 gives offset
            // (50, 20).
            Vector2 offset = new Vector2(newTexture.Bounds.Width, newTexture.Bounds.Height) / 2.0f - dim / 2;

            return RenderTextToRenderTarget(texture, text, font, fontColor, newTexture, offset);
        }

        /// <summary>
        /// Like the overload above, but the text's top-left corner goes at the caller's pixel
        /// offset.
        /// </summary>
        public RenderTarget2D CreateTextureFromTextureAndText ( Texture2D texture, string text, SpriteFont font, Vector2 offset, Color fontColor )
        {
            RenderTarget2D newTexture = new RenderTarget2D ( GraphicsDevice, texture.Bounds.Width, texture.Bounds.Height );
            return RenderTextToRenderTarget ( texture, text, font, fontColor, newTexture, offset );
        }

        private RenderTarget2D RenderTextToRenderTarget(Texture2D texture, string text, SpriteFont font, Color fontColor, RenderTarget2D renderTarget , Vector2 offset)
        {
            
            GraphicsDevice.SetRenderTarget(renderTarget);
            SpriteBatch.Begin();
            // Clearing after Begin still works because SpriteBatch only submits its draws at End.
            GraphicsDevice.Clear(Color.Transparent);

            // The target matches the source texture's size, so the background is copied unscaled
            // before the text goes on top.
            SpriteBatch.Draw(texture, renderTarget.Bounds, Color.White);
            SpriteBatch.DrawString(font, text, offset, fontColor);
            SpriteBatch.End();

            GraphicsDevice.SetRenderTarget(null);

            return renderTarget;
        }

        /// <summary>
        /// With clearFirst false the text is drawn over whatever the target already holds.
        /// </summary>
        public void RenderTextToRenderTarget(RenderTarget2D target, string text, SpriteFont font, Color color, bool clearFirst)
        {
            GraphicsDevice.SetRenderTarget(target);
            SpriteBatch.Begin();

            // Clear?
            if (clearFirst)
                GraphicsDevice.Clear(Color.Transparent);

            // Render text
            SpriteBatch.DrawString(font, text, Vector2.Zero, color);
            SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// destination is in the target's pixels, and the texture is stretched to fill it.
        /// </summary>
        public void RenderTextureToRenderTarget(RenderTarget2D target, Texture2D texture, Rectangle destination, bool clearFirst)
        {
            GraphicsDevice.SetRenderTarget(target);
            SpriteBatch.Begin();

            // Clear?
            if (clearFirst)
                GraphicsDevice.Clear(Color.Transparent);

            // Render texture
            SpriteBatch.Draw(texture, destination, Color.White);
            SpriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);
        }

        public void RenderTextureToRenderTarget(RenderTarget2D target, Texture2D texture, bool clearFirst)
        {
            RenderTextureToRenderTarget(target, texture, target.Bounds, clearFirst);
        }
    }
}
