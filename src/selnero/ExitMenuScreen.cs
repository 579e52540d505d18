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
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class ExitMenuScreen : MenuScreen
    {
        #region Events

        /// <summary>
        /// Event raised when one of the entries is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        #endregion

        #region Initialization
        /// <summary>
        /// The title chooses the buttons and must match a case exactly. Any other title gets はい and
        /// いいえ.
        /// </summary>
        public ExitMenuScreen(string strTitle)
            : base("終了")
        {

            menuTitle = strTitle;

            string[] strItemN = {  "はい", "いいえ"};

            switch (strTitle)
            {
                case "データを初期化しますか?":
                    strItemN = new string[] { "データ初期化", "取り消し" };
                    break;
                case "ゲームを終了しますか?":
                    strItemN = new string[] { "ゲームを終了", "取り消し" };
                    break;
                case "メニューに戻りますか?":
                    strItemN = new string[] { "メニューへ戻る", "取り消し" };
                    break;
                case "一時中断":
                    // A pause notice needs only one button.
                    strItemN = new string[] { "OK"};
                    break;
                default:
                    break;

            }


            MenuButton mnu = null;
            foreach (string item in strItemN)
            {
                mnu = new MenuButton(item);
                mnu.Selected += new EventHandler<PlayerIndexEventArgs>(mnu_Selected);
                MenuEntries.Add(mnu);
            }
        }
       
        #endregion

        #region Handle Input

        /// <summary>
        /// Forwards the pressed button as sender so the subscriber can read its Text, then closes
        /// the dialog.
        /// </summary>
        void mnu_Selected(object sender, PlayerIndexEventArgs e)
        {
            if (Selected != null)
                Selected(sender, e);


            this.ExitScreen();
        }

        #endregion
        /// <summary>
        /// isPause is set again on every Draw and cleared only here, so it stays true while the
        /// dialog is shown.
        /// </summary>
        public override void UnloadContent()
        {
            Mgr.isPause = false;

            base.UnloadContent();
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Makes gps visible again before the base cancel handling closes the dialog.
            Mgr.iSetGpsVisible(true);
            base.OnCancel(playerIndex);
        }

       

        #region Draw

        /// <summary>
        /// Draws the pause menu screen. This darkens down the gameplay screen
        /// that is underneath us, and then chains to the base MenuScreen.Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Mgr.FadeBackBufferToBlack(0.9f);
            Mgr.isPause = true;

            base.Draw(gameTime);
        }

        #endregion
    }
}
