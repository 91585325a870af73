/*
 * Builds and draws the in-game HUD for a scene: a live score label, a 3-2-1-Go countdown, and an
 * end screen comparing the score with the level's top score. Load must run before Update and Draw,
 * because it creates the sprites and the render target they use. Update builds the final-score
 * sprite once, on the first frame the scene reports finished. DrawFinishedHud draws that sprite.
 * The score colour drifts toward green as points are gained and settles back to the middle when
 * the score stands still.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChalkboardParkour.Actors;
using ChalkboardParkour.Framework;
using ChalkboardParkour.Levels;
using ChalkboardParkour.Managers;


namespace ChalkboardParkour.Interface
{
	public class PlayStateHud
	{
		const string _instructionsText = "Left/Right: Move\nUp/Down: Climb\n(Space) (A): Jump \nD: Toggle Debug\nF2: Restart";
		const string _jumpText = "Jump to Mount/Dyno!";
		const string _tumbleText = "Ouch! That was a hard landing!";
		const string _newHighScoreText = "Congratulations, you have a new high score!";
		const string _notNewHighScoreText = "Too slow, better luck next time";

		private Scene _scene;

		RenderTarget2D _currentScoreTexture;

		private Sprite _instructions;
		private Sprite _jumpTip;
		private Sprite _tumble;
		private Sprite _currentScore;

		private Sprite _threeTwoOneGo;

		private Sprite _highScore;
		private Sprite _finalScore;
		private Sprite _newHighScore;
		private Sprite _notNewHighScore;

		private float _scoreHue = 0;
		private int _previousScore = 0;



		public PlayStateHud(Scene scene)
		{
			_scene = scene;
		}

		private string GetPointsString()
		{
			return string.Format("Points: {0}", _scene.Player.Score);
		}

		public void Load()
		{
			// The 25-character placeholder sizes the render target; UpdateCurrentScoreTexture
			// redraws the points text into it every frame.
			_currentScoreTexture = GraphicsManager.Instance.CreateTextureFromText("MMMMMMMMMMMMMMMMMMMMMMMMM", Color.Red, GraphicsManager.Instance.ScoreFont);
			_currentScore = SpriteFactory.Instance.FromTexture (_currentScoreTexture);

			var instructionTiptext = GraphicsManager.Instance.CreateTextureFromText(_instructionsText, Color.Blue, GraphicsManager.Instance.MessageFont);
			_instructions = SpriteFactory.Instance.FromTexture(instructionTiptext);

			var jumpTiptext = GraphicsManager.Instance.CreateTextureFromText(_jumpText, Color.Black, GraphicsManager.Instance.MessageFont);
			_jumpTip = SpriteFactory.Instance.FromTexture(jumpTiptext);

			var tumbleTip = GraphicsManager.Instance.CreateTextureFromText(_tumbleText, Color.Black, GraphicsManager.Instance.MessageFont);
			_tumble = SpriteFactory.Instance.FromTexture(tumbleTip);

			_threeTwoOneGo = SpriteFactory.Instance.Load("Countdown", "Hud/threetwoonego", 1, 4, Animation.GenerateSingleAnimation(1, 4));

			var currentHighScore = GraphicsManager.Instance.CreateTextureFromText("High Score: "+ HighScores.Instance.GetTopScoreForLevel(_scene.Level.Name), Color.White, GraphicsManager.Instance.HighScoreFont);
			_highScore = SpriteFactory.Instance.FromTexture(currentHighScore);

			var congratulationsText = GraphicsManager.Instance.CreateTextureFromText(_newHighScoreText, Color.LightGreen, GraphicsManager.Instance.NewHighScoreFont);
			_newHighScore = SpriteFactory.Instance.FromTexture(congratulationsText);

			var sadText = GraphicsManager.Instance.CreateTextureFromText(_notNewHighScoreText, Color.LightPink, GraphicsManager.Instance.NewHighScoreFont);
			_notNewHighScore = SpriteFactory.Instance.FromTexture(sadText);
		}

		public void Update(float dt)
		{
			UpdateCurrentScoreTexture(dt);

			// The null check limits this to one build, because _finalScore is never cleared.
			if (_scene.Finished && _finalScore == null)
			{
				// The comparison is strict, so a score equal to the top score is shown in pink.
				var finalScoreColor = _scene.Player.Score > HighScores.Instance.GetTopScoreForLevel(_scene.Level.Name) ? Color.LightGreen : Color.LightPink;

				var finalScore = GraphicsManager.Instance.CreateTextureFromText(("Your Score: " + _scene.Player.Score), finalScoreColor, GraphicsManager.Instance.HighScoreFont);
				_finalScore = SpriteFactory.Instance.FromTexture(finalScore);
			}
		}

		private void UpdateCurrentScoreTexture(float dt)
		{
			//on delta t
			var deltaHue = (0.05f * dt) * (_scene.Player.Score - _previousScore);
			if (deltaHue < 0)
			{
				// Score losses move the hue four times as strongly as equal gains.
				deltaHue *= 4;
			}
			if (deltaHue == 0)
			{
				// With no score change, the hue moves halfway toward 0.5 each frame, for example 1
				// → 0.75 → 0.625.
				_scoreHue = (_scoreHue + 0.5f) / 2;
			}
			else
			{
				_scoreHue = MathHelper.Clamp(_scoreHue + deltaHue, 0, 1);
			}

			// Hue 0 gives red, 0.5 gives yellow and 1 gives green. Example: 0.75 gives red 0.5 and
			// green 1.
			float red = _scoreHue < 0.5 ? 1 : (1 - _scoreHue) * 2;
			float green = _scoreHue >= 0.5 ? 1 : _scoreHue * 2;

			_previousScore = _scene.Player.Score;

			Color messageColor = new Color(red, green, 0);
			GraphicsManager.Instance.RenderTextToRenderTarget(_currentScoreTexture, GetPointsString(), GraphicsManager.Instance.ScoreFont, messageColor, true);
		}

		public void Draw()
		{
			if (_scene.Finished)
			{
				DrawFinishedHud ();
			}
			else
			{
				DrawPlayingHud ();
			}
		}

		private void DrawFinishedHud()
		{
			// The header sits 300 above centre, the final score 100 below the header, and the
			// verdict 100 below centre.
			var headerPosition = Hud.GetCenterPosition (_highScore) - new Vector2(0, 300);

			Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_highScore, headerPosition));
			Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_finalScore, headerPosition + new Vector2(0, 100)));

			var message = _scene.Player.Score > HighScores.Instance.GetTopScoreForLevel(_scene.Level.Name) ? _newHighScore : _notNewHighScore;

			Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(message, Hud.GetCenterPosition(message) + new Vector2(0, 100)));
		}

		private void DrawPlayingHud()
		{
			if (!_scene.InCountdown)
			{
				Singleton<Hud>.Instance.DrawHudElement(new DrawInfo(_currentScore, new Vector2(160, 80)));
			}

			DrawCountdown ();
		}

		private void DrawCountdown()
		{
			// Once the countdown is over, the sprite is drawn unscaled at (960, 540) for the first
			// second of Elapsed.
			if (!_scene.InCountdown)
			{
				var timeElapsed = _scene.Elapsed;
				if (timeElapsed.TotalSeconds < 1)
				{
					_threeTwoOneGo.SetFrameTime ("Default", 4);
					var position = new Vector2 (960, 540) - (_threeTwoOneGo.FrameSize / 2f);
					Singleton<Hud>.Instance.DrawHudElement (new DrawInfo (_threeTwoOneGo, position));
				}
			}
			else if (_scene.CountdownStage <= 3)
			{
				// Within each second, the scale grows from 0 to 1 over the first half, holds at 1,
				// then falls from 1 to 0.5 after 0.9. Example: x 0.95 gives 0.75.
				var x = Math.Abs((float)_scene.Elapsed.TotalSeconds % 1);
				var scale = x < 0.5 ? x * 2 : (x > 0.9 ? (1 - x) * 5 + 0.5f :  1f);
				// Stage 3 gives frame time 0 and stage 0 gives 3; the scaled offset keeps the
				// sprite centred.
				_threeTwoOneGo.SetFrameTime ("Default", 3 - _scene.CountdownStage);
				var position = new Vector2 (960, 540) - scale*(_threeTwoOneGo.FrameSize / 2f);
				Singleton<Hud>.Instance.DrawHudElement (new DrawInfo (_threeTwoOneGo, position) {Scale = scale});
			}
		}
	}

}
