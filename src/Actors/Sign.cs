/*
 * Places a static sign that the player can pass through. A sensor fixture that touches only the
 * player marks the sign as active, and while it is active Draw shows a pre-rendered message panel
 * on the HUD. Create must run before Update or Draw, because it builds the body and the message
 * sprite. Update clears the active flag once the player is more than 2 units away.
 */
namespace ChalkboardParkour.Actors
{
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Dynamics.Contacts;
    using Interface;
    using Managers;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    internal class Sign : Actor
    {
        private Sprite _messageSprite;
        private bool _colliding;
        private Player _player;

        public Vector2 _initialPosition;

        public Sign(float x, string message)
        {
            Message = message;
            // Size is (1, 1), so the sign starts with its centre at y = 0.5.
            _initialPosition = new Vector2(x, Size.Y / 2);
        }

        public string Message { get; private set; }

        public override void Create()
        {
            base.Create();

            var fix = CreatePolygonFixture(1);
            Body.BodyType = BodyType.Static;
            Body.Position = _initialPosition;

            // A sensor reports contacts without pushing the player. The filter limits those
            // contacts to the Player category.
            fix.IsSensor = true;
            fix.CollisionFilter.CollisionCategories = ChalkboardParkourCategory.Sign;
            fix.CollisionFilter.CollidesWith = ChalkboardParkourCategory.Player;
            fix.Friction = 0;
            fix.OnCollision = OnCollision;

            var signFont = ContentLoader.Instance.Load<SpriteFont>("fonts/sign");
            var signTexture = ContentLoader.Instance.Load<Texture2D>("game/signbackground");

            // The message is rendered only once, here, into the texture that Draw shows.
            var signTextTexture = GraphicsManager.Instance.CreateTextureFromTextureAndText(signTexture, Message, signFont, Color.Green);
            _messageSprite = SpriteFactory.Instance.FromTexture(signTextTexture);
        }

        private bool OnCollision(Fixture f1, Fixture f2, Contact c)
        {
            if (f1.UserData is Player || f2.UserData is Player)
            {
                _colliding = true;
                // Whichever fixture carries the Player is remembered, so Update can measure the
                // distance to it.
                _player = (f1.UserData as Player) ?? (f2.UserData as Player);
            }

            return true;
        }

        public override void Update(float dt, InputState state)
        {
            base.Update(dt, state);

            if (_colliding)
            {
                // The active state ends on a distance threshold, not on a separation event.
                // _player is always set here, because _colliding only becomes true at the same
                // moment _player is assigned.
                if (_player.GetClosestDistanceBetween(this) > 2)
                {
                    _colliding = false;
                }
            }
        }

        public override void Draw(BasicEffect effect)
        {
            base.Draw(effect);

            if (_colliding)
            {
            	// Centres the panel on (720, 500). For example, a 400 x 200 texture is placed at
            	// (520, 400).
            	var v = new Vector2(720 - _messageSprite.Texture.Width/2, 500 - _messageSprite.Texture.Height/2);
                Hud.Instance.DrawHudElement(new DrawInfo(_messageSprite, v));
            }
        }

        protected override string SpriteName
        {
            get { return "Game/sign"; }
        }

        public override Vector2 Size
        {
            get { return new Vector2(1, 1); }
        }

        public override Vector2 Position
        {
                
            get { return Body != null ? Body.Position : _initialPosition; }
        }

        public override float Z
        {
            get { return 0.8f; }
        }
    }
}
