/*
 * The title screen, with half-second transitions. It draws a background, the logo centred, a robot
 * picture hung on the right edge, a blinking start prompt and, in trial mode, a purchase prompt. A
 * version label appears when toggled with Y. A start press plays a sound, flags save use, requests
 * a load, exits and resets the menu; X in trial mode starts a purchase; cancel plays a sound and
 * closes the game.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;



namespace selnero
{
    /// <summary>
    /// タイトル画面（ゲーム起動時に一番最初に表示される）
    /// </summary>
    class OpeningScreen : GameScreen
    {
        bool iViewVersion = false;

        public OpeningScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // The received covered flag is dropped and false is passed instead.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn unless the screen is Active and not exiting.
            if (ScreenState != ScreenState.Active)
            {
                return;
            }

            if (this.IsExiting)
            {
                return;
            }

            SpriteBatch ms = Mgr.spriteBatch;
            ms.Begin();

            Mgr.spriteBatch.Draw(Mgr.gTex("titleback"), Mgr.iAreaFull,Color.White);
            // The texture point (263,70) lands on the screen centre.
            Mgr.spriteBatch.Draw(Mgr.gTex("logo"), Mgr.VectorCenter, null, Color.White
               , 0.0f,                 //回転
               new Vector2(263f, 70f), //原点
               1.0f,                   //倍率
               SpriteEffects.None,     //鏡文字
               0.0f);                  //Zオーダー

            // The texture point (347,360) sits on the right edge at mid-height, so whatever lies
            // right of x 347 in the texture falls off screen.
            Mgr.spriteBatch.Draw(Mgr.gTex("titlerobo"), new Vector2(Mgr.iAreaFull.Right, Mgr.iAreaFull.Center.Y), null, Color.White
               , 0.0f,                 //回転
               new Vector2(347f, 360f), //原点
               1.0f,                   //倍率
               SpriteEffects.None,     //鏡文字
               0.0f);                  //Zオーダー

            // Texts and alphas pair by index: the start prompt blinks with BlinkTimerAlpha, the
            // purchase prompt stays at full alpha.
            if (Guide.IsTrialMode)
            {
                Mgr.iDrawButtonNavi(ms, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 140), 
                    new string[2] { "A_はじめる", "X_購入" },
                    new float[2] { BlinkTimerAlpha, 1 },1f,iNaviViewStyle.Tate);
            }
            else
            {
                Mgr.iDrawButtonNavi(ms, new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 140),
                    new string[1] { "A_はじめる" },
                    new float[1] { BlinkTimerAlpha }, 1f, iNaviViewStyle.Tate);
            }

            if (this.iViewVersion)
            {
                Mgr.iDrawFont3041(new Vector2(Mgr.iAreaFull.Right - 64, 30), "Ver.1.01", iAlignStyle.Right, 0.5f);
            }

            ms.End();

        }

        public override void LoadContent()
        {
            //最初に流す音楽
            Mgr.iPlay("open");
            base.LoadContent();
        }

        //ボタン制御
        public override void HandleInput(InputState input)
        {
            //すべてのボタン取得
            PlayerIndex playerIndex;

            //Aボタン（決定）
            if (input.IsMenuSelect(null, out playerIndex))
            {
                // Order here: sound, save flag, load request, exit, then reset of the "メニュー" menu.
                Mgr.iPlay("t9kakin");
                Mgr.iSaveUse = true;
                Mgr.iRequest = eRequest.iLoad;
                this.ExitScreen();
                Mgr.iResetMenu("メニュー");
            }
            //Xボタン（トライアル解除）
            else if (input.onPress(Buttons.X, null, out playerIndex) && Guide.IsTrialMode)
            {
                // Reached only when X is pressed and the game is in trial mode.
                Mgr.iBuyGame(playerIndex);
            }
            //戻るボタン
            else if (input.IsMenuCancel(null, out playerIndex))
            {
                Mgr.iPlay("pib");
                Mgr.GameClosing(playerIndex);
            }

            //ver情報
            if(input.onPress(Microsoft.Xna.Framework.Input.Buttons.Y))
            {
                // Checked outside the chain above, so Y toggles the label even in a frame where
                // another button also acted.
                this.iViewVersion = !(this.iViewVersion);
            }


            base.HandleInput(input);
        }


    }
}
