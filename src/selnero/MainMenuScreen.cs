/*
 * Builds and runs the title menu with three entries and sends each choice to the manager.
 * LoadContent adds the entries and hooks them all to mnu_Selected. That handler either starts the
 * game and closes this screen, or opens the options or help screen on top of it. Cancel is handled
 * before the base menu input and resets the manager to the opening screen. Draw paints the
 * backdrop, logo and robot art, plus a notice in trial mode, and then lets the base class draw the
 * entries over them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace selnero
{
    internal class MainMenuScreen : MenuScreen
    {

        int iViewSlotQty;
        /// <summary>
        /// The parameter is ignored; the base title is fixed. Both transitions take 0.3 seconds.
        /// </summary>
        public MainMenuScreen(string s)
            : base("Options")
        {
            
            // 画面の切替時間を指定しています。
            this.TransitionOnTime = TimeSpan.FromSeconds(0.3);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.3);
        }

 
        public override void LoadContent()
        {
            ScreenName = "メニュー";
            menuTitle = "メニュー";

            string[] strItemN = null;
            string strItem = "はじめる,オプション,遊び方";

            // Splitting on commas yields the three labels in display order. Each label is both the
            // button text and the key that mnu_Selected switches on.
            strItemN = strItem.Split(',');

            MenuButton mnu = null;

            for (int i = 0; i < strItemN.Length; i++)
            {
                mnu = new MenuButton(strItemN[i]) ;

                mnu.Selected += new EventHandler<PlayerIndexEventArgs>(mnu_Selected);
                MenuEntries.Add(mnu);
            }
          
        }

        void mnu_Selected(object sender, PlayerIndexEventArgs e)
        {
            
            
            //サウンド
            MenuButton menuEntry = (MenuButton)sender;
            // Only the part before the first '_' is matched, so a label that carries a "_suffix"
            // still reaches its case.
            string[] strItem = menuEntry.Text.Split('_');
            
            Mgr.iPlay("pia");

            // The close flag is cleared on every selection, before the choice is acted on.
            Mgr.blnCloseFlg = false;
            switch (strItem[0])
            {
                // Starting the game is the only choice that closes this screen. The mode is set to
                // game init, and the GPS component is shown and enabled first, so it is active
                // when play begins.
                case "はじめる":
                    //メインのゲームを開始
                    Mgr.iNowMode = iMode.i10GameInit;
                    Mgr.iSetGpsVisible(true);
                    Mgr.gps.Enabled = true;
                    ExitScreen();
                    break;

                case "オプション":
                    // Options and help are pushed above this screen without exiting it, so it
                    // stays underneath them in the stack.
                    Mgr.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
                    break;

                case "遊び方":
                    Mgr.AddScreen(new MenuScreenPlayHelp(), e.PlayerIndex);
                    break;

                
                case "終了":
                case "ゲームライブラリに戻る":
                    Mgr.GameClosing(e.PlayerIndex);
                    break;

            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;

            // Cancel returns to the opening screen instead of reaching the base menu's cancel
            // handling.
            if (input.IsMenuCancel(null, out player))
            {
                Mgr.iPlay("pib");

                Mgr.iResetMenu("オープニング");
            }
            else
            {
                base.HandleInput(input);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn while the screen is inactive, and that includes the base menu
            // entries.
            if (!IsActive) return;

            SpriteBatch sb = Mgr.spriteBatch;
            sb.Begin();

            //背景
            sb.Draw(Mgr.gTex("titleback"), Mgr.iAreaFull, Color.White);

            //ミドルに回り込み
            sb.Draw(Mgr.gTex("logo"), Mgr.VectorCenter + new Vector2(0, -200), null, 
                 Color.White, 0f, new Vector2(263, 70), 1f, SpriteEffects.None, 0f);
            //横を回り込み
            sb.Draw(Mgr.gTex("titlerobo"), new Vector2(Mgr.iAreaFull.Left, Mgr.iAreaFull.Center.Y), null,
                 Color.White, 0f, new Vector2(347, 360), 1f, SpriteEffects.None, 0f);

             if (Guide.IsTrialMode == true)
             {
                 // The trial notice fills a 32-pixel strip along the bottom of the safe area.
                 Mgr.DrawScBoxText(
                     "トライアルモード",
                     new Rectangle(Mgr.iSafeArea.Left, Mgr.iSafeArea.Bottom - 32, Mgr.iSafeArea.Width, 32),
                     Color.White * 0.9f, iAlignStyle.Center);
             }
             sb.End();

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            Mgr.RandomBetween(0.1f, 0.6f);



            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
