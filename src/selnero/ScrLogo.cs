using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace selnero
{
	/// <summary>
	/// Fades a logo in over black, holds it, then exits; iOpt decides what happens on unload.
	/// </summary>
	internal class ScrLogo : GameScreen
	{
		ContentManager content;           // The content manager for content belonging to this screen

		float iTimer;
		float iTimerMax = 1f;

		string iOpt = "";

		public ScrLogo(float iInTime, float iWait, float iOutTime,string _iOpt)
		{
			TransitionOnTime = TimeSpan.FromSeconds(iInTime);
			TransitionOffTime = TimeSpan.FromSeconds(iOutTime);
			// In milliseconds, like iTimer, and counted from screen start, so a 0.5 s fade-in plus
			// a 2 s wait gives 2500.
			iTimerMax = (iWait + iInTime) * 1000f;

			iOpt = _iOpt;
		}

		/// <summary>
		/// Load graphics content for the game.
		/// </summary>
		public override void LoadContent()
		{
		}

		/// <summary>
		/// Unload graphics content used by the game.
		/// </summary>
		public override void UnloadContent()
		{
			// Any value other than "OP" or "ED" does nothing more.
			switch(iOpt){
			case "OP":
				Mgr.iResetMenu("オープニング");
				break;
			case "ED":
				Mgr.Game.Exit();
				break;
			}
		}

		/// <summary>
		/// Updates the state of the game. This can be extended by each derived sub game item to perform
		/// sub game item-specific logic.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus,
													   bool coveredByOtherScreen)
		{
			iTimer += gameTime.ElapsedGameTime.Milliseconds;
			if(iTimer>iTimerMax){
				ExitScreen();
			}

			// The covered flag is always passed on as false, whatever the caller says.
			base.Update(gameTime, otherScreenHasFocus, false);
		}

		/// <summary>
		/// Draw sub game
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			SpriteBatch spriteBatch = Mgr.spriteBatch;
			Viewport vp = Mgr.GraphicsDevice.Viewport;
			Rectangle rect = new Rectangle(0, 0, vp.Width, vp.Height);

			// Fade the popup amount according to TransitionPosition
			float alpha = 1.0f - (float)Math.Pow((double)TransitionPosition, 2);

			// The alpha above maps TransitionPosition 0.5 to 0.75.
			spriteBatch.Begin();
			spriteBatch.Draw(Mgr.blankTexture, rect, Color.Black);

			// A 512 by 512 logo centred, at (384, 104) on a 1280 by 720 viewport.
			Rectangle cent = new Rectangle(rect.Width / 2 - 256, rect.Height / 2 - 256, 512, 512);
			spriteBatch.Draw(Mgr.gTex("luckymark"), cent, Color.White * alpha);

			spriteBatch.End();
		}
	}
}
