/*
 * Shows a single help page of story text over the title art, with a back-button hint. LoadContent
 * builds the page data in iHelp and sizes each per-line measurement array. Draw measures the lines
 * once, on the first frame when the page's widest width is still zero, and stores the result. It
 * then centers the block on that width and draws each line with a one-pixel shadow. Select plays a
 * sound and keeps the page at index 0. Cancel closes the screen and resets the manager to the main
 * menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace selnero
{
    class MenuScreenPlayHelp : GameScreen
    {
        #region Fields
        /// <summary>
        /// Sets the length of iHelp. Every value from 0 up to this count must be set up by the
        /// switch in LoadContent.
        /// </summary>
        const int iPageQty = 1;
        /// <summary>
        /// Starts at 0 and indexes iHelp in Draw. HandleInput never moves it away from 0.
        /// </summary>
        int iNowPage = 0;
        dtHelp[] iHelp;

        public Rectangle[] ArrowRctLR = new Rectangle[] {Rectangle.Empty, Rectangle.Empty};
        public float[] ArrowLR = new float[] { 1f, 1f };

        int iBlank = 25;
        public ImgRayoutS BackImgInfo = default(ImgRayoutS);
#endregion

#region 関数
        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreenPlayHelp()
        {
        }
#endregion

        #region 
        public enum AlignmentT
        {
            /// <summary>
            /// 右そろえ
            /// </summary>
            RIGHT,
            /// <summary>
            /// 中央そろえ
            /// </summary>
            CENTER,
            /// <summary>
            /// 左そろえ
            /// </summary>
            LEFT
        }
#endregion
        
        #region

        /// <summary>
        /// Names a background image and the destination rectangle to draw it into. An empty name
        /// means no image is drawn.
        /// </summary>
        public struct ImgRayoutS
        {
            public string iImgName;
            /// <summary>
            /// 画像表示範囲
            /// </summary>
            /// <remarks></remarks>
            public Rectangle iBackRct;
        }
        /// <summary>
        /// Holds one help page. strTitle and each strHelp line pass through CsLanguage.getLanguage
        /// before they are drawn. vecSize holds each line's measured size after the 0.7 scale.
        /// vecMax.X is the widest of those, and 0 there means the page has not been measured yet.
        /// </summary>
        public struct dtHelp
        {
            public string strTitle;
            public string[] strHelp;
            public Vector2[] vecSize;
            public Vector2 vecMax;
        }
#endregion

        #region Initialization

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            BackImgInfo.iImgName = "";
           //画像表示範囲
           BackImgInfo.iBackRct = new Rectangle((int)Mgr.iCenter - 250,
               Mgr.iMiddle - 317 - 32/*読み飛ばし2行文*/,
               500,
               635);





            iHelp = new dtHelp[iPageQty];

            for (int i = 0; i < iHelp.Length; i++)
            {
                switch (i)
                {

                    // Every case must set strHelp, because the sizing step after the switch reads
                    // strHelp.Length.
                    case 0:

                        iHelp[i] = new dtHelp
                        {
                            strTitle = "おはなし",

                            strHelp = new String[]{
                                "",
                                "あなたは、体操の選手。",//あなたは、体操の選手。
                                "",
                                "あるところにロボットがありました。",//あるところにロボットがありました。
                                "",
                                "どうしよう・・・",//どうしよう・・・
                                "",
                                "よし、まず、走ってみよう。",//よし、まず、走ってみよう。
                                "",
								"よし、自分で考えよう。",//よし、自分で考えよう。
                                "",
                                "使うのはAボタンだけ。",//使うのはAボタンだけ。
                                "",
                                "着地まで頑張ってね！"//着地まで頑張ってね！
                            }
                        };

                        break;

                    case 1:

                        break;
                }
                // The sizes are only allocated here. They are filled in on the first Draw, where
                // the font measurements are made.
                iHelp[i].vecSize = new Vector2[iHelp[i].strHelp.Length];
            }
        }


        #endregion

        #region Update and Draw

        /// <summary>
        /// Respond to user input, changing selection.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A null input is rejected with ArgumentNullException.
            if (input == null)
                throw new ArgumentNullException("input");

            PlayerIndex playerIndex;

            if (input.IsMenuSelect(null, out playerIndex))
            {
                Mgr.iPlay("pia");

                // iNowPage starts at 0 and cannot go negative here, so this branch always sets it
                // back to 0, the only page.
                if (iNowPage < 0)
                {
                    iNowPage++;
                }
                else
                {
                    iNowPage = 0;
                }

            }
            if (input.IsMenuCancel(null, out playerIndex))
            {
                Mgr.iPlay("pib");

                // The screen is closed first, and then the manager is reset to the main menu.
                // base.HandleInput still runs afterwards for this frame.
                ExitScreen();
                Mgr.iResetMenu("メニュー");
            }
            base.HandleInput(input);
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Squares the transition position and subtracts it from 1. For example, 0.5 gives 1 −
            // 0.25 = 0.75, and this value is used as the background image's alpha.
            float wTransitionAlpha = (float)(1-Math.Pow(TransitionPosition, 2));

            Microsoft.Xna.Framework.Graphics.SpriteBatch sb = Mgr.spriteBatch;
            sb.Begin();

            sb.Draw(Mgr.gTex("titleback"), Mgr.iAreaFull, Color.White);

            //横を回り込み
            sb.Draw(Mgr.gTex("titlerobo"), new Vector2(Mgr.iAreaFull.Center.X, Mgr.iAreaFull.Top + 200), null,
                Color.White, 0f, new Vector2(347, 360), 2f, SpriteEffects.None, 0f);

            //画像切替
            if (BackImgInfo.iImgName != "")
            {
                // The 380 by 510 region at the top-left of the texture is scaled to fill iBackRct.
                sb.Draw(
                    Mgr.gTex(BackImgInfo.iImgName), BackImgInfo.iBackRct,
                    new Rectangle(0, 0, 380, 510),
                    Color.White * wTransitionAlpha
                    );
            }



            Vector2 vecstr = new Vector2( 0, 0);
            Vector2 SpecialstrPoint = new Vector2(BackImgInfo.iBackRct.X, BackImgInfo.iBackRct.Y + 64);
            float wfScale = 0.7f;

            //ここからメッセージを張りつけ
            String wHelpString;

            wfScale = 0.7f;

            vecstr = Mgr.iMeasureString(CsLanguage.getLanguage(iHelp[iNowPage].strTitle), Mgr.iFont["MSG"]);
            // Centers the scaled title in the box. For a box 500 wide and a title measuring 200, X
            // = box.X + 250 − 200 × 0.7 / 2 = box.X + 180.
            SpecialstrPoint.X = BackImgInfo.iBackRct.X + (BackImgInfo.iBackRct.Width / 2 - vecstr.X * wfScale / 2);
            sb.DrawString(Mgr.iFont["MSG"], CsLanguage.getLanguage(iHelp[iNowPage].strTitle), SpecialstrPoint, Color.Brown, 0, new Vector2(0, 0), wfScale, SpriteEffects.None, 0f);

            // The sizes are measured only while vecMax.X is still 0. After that the stored widths
            // are reused each frame until LoadContent rebuilds the page. If every line is empty,
            // the width stays 0 and the measuring repeats on every frame.
            if (iHelp[iNowPage].vecMax.X == 0)
            {
                for (int j = 0; j < iHelp[iNowPage].strHelp.Length; j++)
                {
                    wHelpString = CsLanguage.getLanguage(iHelp[iNowPage].strHelp[j]);

                    iHelp[iNowPage].vecSize[j] = Mgr.iMeasureString(wHelpString, Mgr.iFont["MSG"]);
                    iHelp[iNowPage].vecSize[j] *= new Vector2(wfScale, wfScale);
                    if (iHelp[iNowPage].vecSize[j].X > iHelp[iNowPage].vecMax.X)
                    {
                        iHelp[iNowPage].vecMax.X = iHelp[iNowPage].vecSize[j].X;
                    }
                }

            }

            // Centers the whole block horizontally on the widest scaled line and starts it at y =
            // 100. Every line shares this left edge.
            Vector2 vecOrigin = new Vector2(Mgr.iCenter - (iHelp[iNowPage].vecMax.X / 2), 100) ;

            foreach (string here in iHelp[iNowPage].strHelp)
            {
                 wHelpString = CsLanguage.getLanguage(here);

                 // Black is drawn one pixel down and right first, and white is drawn over it,
                 // which gives each line a drop shadow.
                 sb.DrawString(Mgr.iFont["MSG"], CsLanguage.getLanguage(here), vecOrigin + new Vector2(1, 1), Color.Black, 0, new Vector2(0, 0), wfScale, SpriteEffects.None, 0f);

                sb.DrawString(Mgr.iFont["MSG"], CsLanguage.getLanguage(here), vecOrigin, Color.White, 0, new Vector2(0, 0), wfScale, SpriteEffects.None, 0f);
              
                // A line containing "\n\r" gets an extra 38 pixels of spacing before the normal
                // 35-pixel step.
                if (wHelpString.Contains("\n\r"))
                {
                    vecOrigin += new Vector2(0, 38);
                }
                

                // Each line moves the cursor down by 35 pixels. The page's 14 lines therefore take
                // 490 pixels, ending near y = 590.
                vecOrigin += new Vector2(0, 35);

            }

            Mgr.iDrawButtonNavi(sb,
                new Vector2(Mgr.iCenter, Mgr.iAreaGame.Bottom - 64),
                new string[] { "B_戻る" }, new float[] { 1.0f }, 1f
                , iNaviViewStyle.Yoko);

            sb.End();
        }



        #endregion
    }
}
