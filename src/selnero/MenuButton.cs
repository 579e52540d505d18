/*
 * A menu entry whose Text is the current choice out of MenuList, with Selected and Moved events
 * that callers raise through OnSelectEntry and OnMovedEntry. The caller must set Rect before Draw,
 * because Draw builds a 400x48 frame centred in Rect, and from it the arrow rectangles. Draw then
 * paints the frame, left and right arrows when the list has more than one value, a pulsing
 * highlight when selected, and the text. Text split by an underscore is drawn as two labels inside
 * the frame; otherwise it is drawn at Position.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace selnero
{
    internal class MenuButton
    {

        //*******************************************************
        //選択項目変数
        float selectionFade;
        string m_Text;
        Vector2 position;
        Rectangle rect;


        //プロパティ
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }
        
        /// <summary>
        /// Recomputed on every Draw from Rect.
        /// </summary>
        public Rectangle RctBlock { get; set; }

        // イベント
        public event EventHandler<PlayerIndexEventArgs> Selected;
        public event EventHandler<PlayerIndexEventArgs> Moved;

        // Method for raising the Selected event.
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // Raising with no subscribers does nothing.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        // Method for raising the Moved event.
        protected internal virtual void OnMovedEntry(PlayerIndex playerIndex)
        {
            if (Moved != null)
                Moved(this, new PlayerIndexEventArgs(playerIndex));
        }

        //左右アロー
        public float[] ArrowLR = new float[2];
        /// <summary>
        /// Stay Empty until Draw finds that arrow's ArrowLR above zero.
        /// </summary>
        public Rectangle[] ArrowRctLR = new Rectangle[2] { Rectangle.Empty, Rectangle.Empty };


        /// <summary>
        /// The list holds only the text itself, so no arrows appear and SetIndex always yields that
        /// text.
        /// </summary>
        public MenuButton(string text)
            : this(text, new string[1] { text })
        {
        }

        public MenuButton(string text, string[] sMenu)
        {
            Text = text;
            MenuList = sMenu;
            // Arrows start hidden; Draw lifts them for lists of more than one value.
            this.ArrowLR[0] = 0f;
            this.ArrowLR[1] = 0f;
        }

        public string[] MenuList { get; set; }

        /// <summary>
        /// 文字列から取り出す
        /// </summary>
        public int GetIndex(string text)
        {
            // Returns the first matching position, or -1 if the text is not in the list; with
            // {"A","B","A"}, "A" gives 0.
            int _ret = -1;

            for (int a = 0; a < MenuList.Length; a++)
            {
                if (MenuList[a] == text)
                {
                    _ret = a; 
                    break;
                }
            }
            return _ret;
        }

        /// <summary>
        /// Clamps to the list bounds and returns false when it had to clamp: with three values, 5
        /// selects the last one and -1 the first, both returning false. With an empty list the
        /// clamped index is -1 and the lookup throws.
        /// </summary>
        public bool SetIndex(int Num)
        {
            bool ret = true;

            if (Num < 0)
            {
                Num = 0;
                ret = false;
            }

            if (Num > MenuList.Length - 1)
            {
                Num = MenuList.Length - 1;
                ret = false;
            }

            Text = MenuList[Num];

            return ret;
        }

        /// <summary>
        /// エントリーの更新
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
                                    GameTime gameTime)
        {
            // Moves four units per second, so a full fade takes a quarter second, held between 0
            // and 1.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// エントリーの描画メソッド
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,
                                  GameTime gameTime)
        {

            //選択状態?
            Color color = isSelected ? Color.Yellow : Color.White;

            // Animate the wobbling of the selected entry.           
            double time = gameTime.TotalGameTime.TotalSeconds;
            // Sine plus one spans 0 to 2, scaled to 0 to 2.12; as a color multiplier the highlight
            // fades out fully and stays at full white near its peak.
            float pulsate = ((float)Math.Sin(time * 6) + 1) * 1.06f;

            // Modify the alpha to fade text out during transitions.
            color *= screen.TransitionAlpha;

            ScreenManager iBsScrMng = screen.Mgr;
            SpriteBatch batch = iBsScrMng.spriteBatch;
            SpriteFont font = iBsScrMng.iFont["MSG"];
            // Half the line spacing as origin centres each line of text on its y coordinate.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            int blockScaleW = 400;
            int blockScaleH = 48;
            // With Rect (100,200,600,60) the frame is X 100+300-200=200, Y 200+30-24=206, 400 by
            // 48.
            this.RctBlock = new Rectangle(this.rect.Left + this.rect.Width / 2 - blockScaleW / 2,
                                          this.rect.Top + this.rect.Height / 2 - blockScaleH / 2,
                                          blockScaleW,
                                          blockScaleH);


            // The 512x64 source is squeezed into the frame and tinted gray as the base layer.
            batch.Draw(screen.Mgr.gTex("kiwaku"),
                    this.RctBlock,
                    new Rectangle(0,
                                  0,
                                   512,
                                   64),
                                Color.Gray
                        );

            //MenuList数1以上のとき　＜○＞
            for (int a = 0; a < 2; a++)
            {

                //透明度
                float alphaArrow = isSelected ? 1f : 0.2f;

                //矢印初期出現
                if (MenuList.Length > 1 && this.ArrowLR[a] < 0.5f)
                {
                    // For lists of more than one value each arrow is held at least at 0.5; this
                    // code never lowers it.
                    this.ArrowLR[a] = 0.5f;
                }

                //矢印描画
                if (this.ArrowLR[a] > 0f)
                {
                    // The left arrow starts at the frame centre and the right one 37 px from the
                    // right edge: a frame at X 200, width 400 gives 400 and 563, and Y
                    // 206+24-17=213.
                    int arrowX = (a == 0) ? this.RctBlock.Left + this.RctBlock.Width / 2 : this.RctBlock.X + this.RctBlock.Width - 32 - 5;
                    this.ArrowRctLR[a] = new Rectangle(
                        arrowX,
                        this.RctBlock.Y + (this.RctBlock.Height / 2 - 17),
                        32,
                        32);

                    //メニューリスト最初なら、左矢印無効にする
                    if (a == 0 && this.Text == this.MenuList[0])
                        alphaArrow = 0f;

                    //メニューリスト最後なら、右矢印無効にする
                    if (a == 1 && this.Text == this.MenuList[MenuList.Length - 1])
                        alphaArrow = 0f;

                    // Source cells step 33 px across the "yajirusi" sheet (x 1, then 34). An arrow
                    // at a list end still gets its rectangle but is drawn with zero alpha; an
                    // unselected entry's arrow is 0.5*0.2=0.1.
                    batch.Draw(screen.Mgr.gTex("yajirusi"),
                                    this.ArrowRctLR[a],
                                    new Rectangle(1 + (33 * a),
                                       1,
                                       32,
                                       32),
                                    Color.BurlyWood * this.ArrowLR[a] * alphaArrow
                            );
                }
            }

            //選択してたら、白い枠発光
            if (isSelected)
            {
                // Drawn over the gray frame with the pulsing white tint.
                batch.Draw(screen.Mgr.gTex("kiwaku"),
                        this.RctBlock,
                        new Rectangle(0,
                                      0,
                                       512,
                                       64),
                               Color.White * pulsate);
            }


            //文字描画
            if (this.m_Text != null)
            {
                int zure = 20;
                // Only the first two parts are drawn; each part goes through
                // CsLanguage.getLanguage before being measured and drawn.
                string[] sTexts = m_Text.Split('_');
                if (sTexts.Length >= 2)
                {
                    //2つのボタン文字が並ぶ
                    Vector2 pSize0 = screen.Mgr.iFont["MSG"].MeasureString(CsLanguage.getLanguage(sTexts[0]));
                    Vector2 pSize1 = screen.Mgr.iFont["MSG"].MeasureString(CsLanguage.getLanguage(sTexts[1]));

                    Rectangle r = this.RctBlock;

                    // Centres the labels on the two halves of the frame: at X 200, width 400, the
                    // left centre is 200+20+360/4=310 and the right one 200+300=500, less half the
                    // text width (and 2 px more on the right).
                    float p0x = r.Left + zure + (this.RctBlock.Width - zure * 2) / 4 - pSize0.X / 2f;
                    float p1x = this.RctBlock.Left + this.RctBlock.Width / 4 * 3 - pSize1.X / 2f - 2f;

                    // Y comes from Rect's top, not the frame: 63 below it, less the text height,
                    // then lifted by the half-line origin.
                    batch.DrawString(
                            font,
                                CsLanguage.getLanguage(sTexts[0]),
                                new Vector2(
                                          p0x,
                                          (float)(rect.Top + 63) - pSize0.Y),
                                color,
                                0f,
                                origin,
                                1f,
                                SpriteEffects.None,
                                0f
                            );

                    batch.DrawString(
                            font,
                                CsLanguage.getLanguage(sTexts[1]),
                                new Vector2(
                                          p1x,
                                          (float)(rect.Top + 63) - pSize1.Y),
                                color,
                                0f,
                                origin,
                                1f,
                                SpriteEffects.None,
                                0f
                            );
                }
                else
                {
                    //他普通のボタン
                    batch.DrawString(
                                font,
                                    CsLanguage.getLanguage(m_Text), 
                                    position,
                                    color,
                                    0f,
                                    origin,
                                    1f,
                                    SpriteEffects.None,
                                    0f
                                );   
                }
            }


        }

        /// <summary>
        /// Queries how much space this entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // One line of the MSG font, not the 48 px frame height.
            return screen.Mgr.iFont["MSG"].LineSpacing;
        }

        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // Zero when there is no text; otherwise the width of the translated full text,
            // underscores included.
            if (this.Text == null) return 0;
            
            return (int)screen.Mgr.iFont["MSG"].MeasureString(CsLanguage.getLanguage(Text)).X;
        }

    }
}
