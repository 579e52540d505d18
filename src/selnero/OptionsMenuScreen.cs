/*
 * Builds the options menu and applies changes as the player scrolls through the choices.
 * LoadContent makes one button per option. Options with choices get their choice labels prefixed
 * with "option_", and the button starts on the choice that matches the saved setting. mnu_Moved
 * splits the prefix back off and writes the chosen value into Mgr.gData. mnu_Moved also updates
 * the language and plays a preview. Selecting the data-reset entry opens an ExitMenuScreen
 * confirmation, and MnuExit_Selected handles its answer. Cancel starts the save selector and
 * returns to the main menu. PlayerIndexEventArgs carries the player index that these handlers
 * receive.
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
    internal class OptionsMenuScreen : MenuScreen
    {
        

        public OptionsMenuScreen():base("Options")
        {
        }

        public override void LoadContent()
        {
            menuTitle = "オプション";

            string[] strItemN = null;
            string strItem = "言語,効果音,データ初期化";

            // Without save use, or in trial mode, the data-reset entry is left out and only two
            // options remain.
            if (Mgr.iSaveUse == false || Guide.IsTrialMode)
            {
                strItem = "言語,効果音";
            }
            strItemN = strItem.Split(',');

            MenuButton mnu = null; 
            string[] strItemView = null;
            string strDefaultItem = "";

            for (int i = 0; i < strItemN.Length; i++)
            {
                switch (strItemN[i])
                {
                    case "言語":
                        strItemView = new string[] { "日本語", "ENGLISH" };
                        // iLanguage is used directly as an index, so it must be 0 or 1. Any other
                        // value throws IndexOutOfRangeException.
                        strDefaultItem =  strItemView[Mgr.gData.iLanguage];
                        break;
                    
                    case "戻る":
                        strItemView = null;
                        if (Mgr.iSaveUse)
                        {
                            strDefaultItem = "保存をして戻る";
                        }
                        else
                        {
                            strDefaultItem = "戻る";
                        }
                        break;
                    case "データ初期化":
                        strItemView = null;
                        strDefaultItem = "データ初期化";
                        break;
                    case "効果音":
                        strItemView = new string[] { "なし", "小さい", "普通", "大きい" };
                        // The stored volume is converted back into one of the choice labels. That
                        // label selects the button's starting choice below.
                        strDefaultItem = Mgr.gData.iGetVolumeSE(Mgr.gData.VolumeSE);
                        break;
                    default:
                        strItemView = null;
                        break;

                }

                if (strItemView != null)
                {
                    string strSendItem = "";
                    for (int k = 0; k < strItemView.Length; k++)
                    {
                        // Prefixes every choice with its option name. For example, "効果音" with
                        // choice "普通" becomes "効果音_普通". The handlers split the text on '_' to
                        // recover both parts.
                        strItemView[k] = strItemN[i] + "_" + strItemView[k];
                        if (strItemView[k] == strItemN[i] + "_" + strDefaultItem) { strSendItem = strItemView[k]; }
                    }
                    // If no choice matches the saved value, the button starts on the first choice.
                    if (strSendItem == "") { strSendItem = strItemView[0]; }

                    mnu = new MenuButton(strSendItem, strItemView);
                }
                else
                {
                    mnu = new MenuButton(strDefaultItem);
                }
                


                mnu.Selected += new EventHandler<PlayerIndexEventArgs>(OptionsMenuScreen_Selected);
                mnu.Moved += new EventHandler<PlayerIndexEventArgs>(mnu_Moved);
                MenuEntries.Add(mnu);
            }

        }

        void OptionsMenuScreen_Selected(object sender, PlayerIndexEventArgs e)
        {
            //サウンド
            MenuButton menuEntry = (MenuButton)sender;
            string strTodo = menuEntry.Text;

            string[] strSendItems = strTodo.Split('_');
            Mgr.iPlay("pia");
            // The data-reset entry opens a confirmation screen. That ExitMenuScreen title gives
            // two buttons, "データ初期化" and "取り消し", whose text MnuExit_Selected compares. Any other
            // selection just closes this screen.
            if (strSendItems[0] == "データ初期化")
            {
                ExitMenuScreen exitMenu = new ExitMenuScreen("データを初期化しますか?");
                exitMenu.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExit_Selected);
                Mgr.AddScreen(exitMenu, e.PlayerIndex);
                this.ExitScreen();
            }
            else
            {
                this.ExitScreen();
            }
        }

        void MnuExit_Selected(object sender, PlayerIndexEventArgs e)
        {
            MenuButton menuEntry = (MenuButton)sender;
            string strTodo = menuEntry.Text;

            // Matches the whole button text with no prefix, because the confirmation buttons carry
            // plain labels.
            switch (strTodo)
            {
                case "データ初期化":
                    Mgr.iPlay("pia");
                    // Only the confirm button starts the selector in delete mode. The cancel label
                    // plays the back sound instead.
                    Mgr.iBeginShowselector("削除");
                    break;
                default:
                    Mgr.iPlay("pib");
                    break;
            }

            this.ExitScreen();
        }
        void mnu_Moved(object sender, PlayerIndexEventArgs e)
        {
            Mgr.iPlay("slide");

            float wv = 0;

            MenuButton menuEntry = (MenuButton)sender;
            string[] strSendItems = menuEntry.Text.Split('_');
            // Plain buttons have no "_value" part, so moving on them only plays the slide sound.
            if (strSendItems.Length < 2) return;

            switch (strSendItems[1])
            {
                // The language choice updates both the saved data and CsLanguage, so text drawn
                // through getLanguage switches from the next frame onward.
                case "日本語":
                    Mgr.gData.iLanguage = (int)iLang.JAP;
                    CsLanguage.iLanguage = Mgr.gData.iLanguage;
                    break;
                    
                case "ENGLISH":
                    Mgr.gData.iLanguage = (int)iLang.ENG;
                    CsLanguage.iLanguage = Mgr.gData.iLanguage;
                    break;
                    
                    
                case "なし":
                    // Volume labels map to 0, 0.35, 0.5 and 0.9. Moving to "大きい" on the
                    // sound-effect row therefore stores 0.9.
                    wv = 0f;
                    break;
                
                case "小さい":
                case "弱い":
                    wv = 0.35f;
                    break;
                    
                case "普通":
                    wv = 0.5f;
                    break;

                case "大きい":
                case "強い":
                    wv = 0.9f;
                    break;
            }

            if (strSendItems[0] == "振動")
            {
                // The vibration strength is stored, and a test vibration then plays so the player
                // can feel the new setting.
                Mgr.gData.Vibration = wv;
                Mgr.iVibrationSet( -1, 200, 0.8f, 0.8f);
            }
            else if (strSendItems[0] == "効果音")
            {
                Mgr.gData.VolumeSE = wv;
                // The new volume is stored and applied to the "pia" effect, which serves as an
                // audible sample.
                Mgr.iSeVolume("pia", wv);
            }


        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsMenuCancel(null, out player))
            {
                Mgr.iPlay("pib");
                
                //戻る処理
                Mgr.iBeginShowselector("保存");
                this.ExitScreen();
                Mgr.iResetMenu("メニュー");
            }

            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = Mgr.spriteBatch;
            sb.Begin();

            //背景
            sb.Draw(Mgr.gTex("titleback"), Mgr.iAreaFull, Color.White);

            //ミドルに回り込み
            sb.Draw(Mgr.gTex("logo"), Mgr.VectorCenter + new Vector2(0, -250), null, 
                Color.White, 0f, new Vector2(263, 70), 1f, SpriteEffects.None, 0f);

            //横を回り込み
            sb.Draw(Mgr.gTex("titlerobo"), new Vector2(Mgr.iAreaFull.Center.X, Mgr.iAreaFull.Bottom), null,
                Color.White, 0f, new Vector2(347, 360), 1f, SpriteEffects.None, 0f);

            sb.End();


            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// Passes the index of the player who triggered a menu event. The value is set once in the
    /// constructor and exposed read-only.
    /// </summary>
    internal class PlayerIndexEventArgs : EventArgs
    {

        PlayerIndex playerIndex;



        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }



        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
