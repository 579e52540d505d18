/*
 * Program.Main creates the game and runs it. The constructor asks for a 1280x720 back buffer, sets
 * the shared language from the UI culture, and registers the screen manager and gamer services as
 * components. It then queues the logo screen as the first screen. Update and Draw only call the
 * base class, which drives the registered components each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;



namespace selnero
{
    /// <summary>
    /// 
    /// 
    /// GAME MAIN UPDATE & DRAW
    /// 
    /// ロード画面描画
    /// 
    /// 
    /// </summary>
    public class GameStateManagementGame : Microsoft.Xna.Framework.Game
    {
        //draw canvas
        GraphicsDeviceManager m_graphics;
        private ScreenManager m_Mgr;
        private GamerServicesComponent m_gsComp;
        private Vector2 m_debugPos = new Vector2(100, 100);

        ///
        /// 初期化
        /// 
        public GameStateManagementGame()
        {
            Content.RootDirectory = "Content";
            m_graphics = new GraphicsDeviceManager(this);
            m_graphics.PreferredBackBufferWidth = 1280;
            m_graphics.PreferredBackBufferHeight = 720;

            //Language
            string sLang = System.Globalization.CultureInfo.CurrentUICulture.Name;

            // As in GameSaveData, only "ja-JP" gives Japanese and every other culture gives
            // English.
            if (sLang == "ja-JP")
            { CsLanguage.iLanguage = (int)iLang.JAP; }
            else
            { CsLanguage.iLanguage = (int)iLang.ENG; }


            // 初期化
            m_Mgr = new ScreenManager(this);
            m_gsComp = new GamerServicesComponent(this);

            // Components added here are updated and drawn by base.Update and base.Draw.
            Components.Add(m_Mgr);
            Components.Add(m_gsComp);

            //一番最初の画面(ロゴ)
            m_Mgr.AddScreen(
                new ScrLogo(.5f ,.2f, 0.2f ,"OP")//timedraw, fadespeed,remaintime
                , null);

        }

        ///
        /// 毎フレーム入力処理
        /// 
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        ///
        /// このフレームの絵を描きます
        /// 
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

    }

    /// <summary>
    /// プログラムのメインクラスです
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // The using block disposes the game once Run returns.
            using ( var game = new GameStateManagementGame () )
            {
                game.Run();
            }
        }
    }
}
