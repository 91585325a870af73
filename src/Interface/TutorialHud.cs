/*
 * Draws the tutorial overlay for a TutorialState: the current message with a continue prompt until
 * it is dismissed, then the current tip, each 300 above centre. Both texts are rendered to sprites
 * only in Load, so later changes to CurrentMessage or CurrentTip appear only after Load runs
 * again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Managers;
using ChalkboardParkour.States;

namespace ChalkboardParkour.Interface
{
	public class TutorialHud
	{
		private TutorialState _tutorialState;

		private Sprite _message;
		private Sprite _tip;

		public TutorialHud(TutorialState tutorialState)
		{
			_tutorialState = tutorialState;
		}

		public void Load()
		{
			var messageText = _tutorialState.CurrentMessage + "\n\nPress A to continue";

			var tempTexture = GraphicsManager.Instance.CreateTextureFromText(messageText, Color.White, GraphicsManager.Instance.MessageFont);
			_message = SpriteFactory.Instance.FromTexture(tempTexture);

			var currentTip = _tutorialState.CurrentTip;
			var tempTipTexture = GraphicsManager.Instance.CreateTextureFromText(currentTip, Color.White, GraphicsManager.Instance.MessageFont);
			_tip = SpriteFactory.Instance.FromTexture(tempTipTexture);
		}

		public void Update()
		{
		}

		public void Draw()
		{
			if (_tutorialState.MessageDismissed)
			{
				DrawStandardHud ();
			}
			else
			{
				DrawMessageHud ();
			}
		}

		private void DrawMessageHud()
		{
			Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_message, Hud.GetCenterPosition(_message) - new Vector2(0, 300)));
		}

		private void DrawStandardHud()
		{
			Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_tip, Hud.GetCenterPosition(_tip) - new Vector2(0, 300)));
		}
	}
}
