using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace selnero
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {  
        /// <summary>
        /// Index of the currently selected menu entry
        /// </summary>
        private int selectedEntry = 0;

        /// <summary>
        /// Gets the list of menu buttons. Derived classes use this to populate the
        /// list with inputs.
        /// </summary>
        protected IList<MenuButton> MenuEntries
        {
            get { return menuEntries; }
        }
        List<MenuButton> menuEntries = new List<MenuButton>();

        public string menuTitle = "GOLF";


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // Zero transition times make the menu appear and vanish within one update, and
            // ExitScreen removes it at once.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting or cancelling.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            bool flg = false;

            // While the mouse cursor is visible, hovering an entry moves the selection to it
            // before any key handling.
            if (Mgr.Game.IsMouseVisible)
            {
                //マウスカーソル表示中の動作

                for (int i = 0; i < menuEntries.Count; i++)
                {
                    // A 1x1 rectangle at the pointer turns the point into a rectangle hit test.
                    if (menuEntries[i].RctBlock.Intersects(new Rectangle((int)input.MousePosition.X, (int)input.MousePosition.Y, 1, 1)))
                    {
                        selectedEntry = i;
                        flg = true;
                        break;
                    }
                }

                //要素内を押下した時
                if (flg && input.OnPressMouseLeftButton())
                {
                    //ボタンを押した時の処理
                    int index = selectedEntry;

                    // Arrow index 0 is left and steps the choice by -1. Index 1 is right and steps
                    // by +1.
                    for (int i = 0; i < 2; i++)
                    {
                        if (menuEntries[index].ArrowRctLR[i].Intersects(new Rectangle((int)input.MousePosition.X, (int)input.MousePosition.Y, 1, 1)))
                        {
                            //インデックスを探索し矢印の方向にインデックスを進める
                            int indexMenuList = menuEntries[index].GetIndex(menuEntries[selectedEntry].Text);
                            menuEntries[index].SetIndex(indexMenuList + (i == 0 ? -1 : 1));
                            this.OnMovedEntry(index, PlayerIndex.One);
                            // Returning here stops the same click from also triggering
                            // OnSelectEntry or key handling in this call.
                            return;
                        }
                    }

                    this.OnSelectEntry(selectedEntry, PlayerIndex.One);
                    return;
                }
                
            }

            // Move to the previous menu entry?
            if (input.IsUp(null))
            {
                Mgr.iPlay("updw");
                // Moving up from the first entry wraps to the last one, and moving down from the
                // last entry wraps to the first.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
                
            }

            // Move to the next menu entry?
            if (input.IsDown(null))
            {
                Mgr.iPlay("updw");

                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(null, out playerIndex))
            {
               
                // Select is checked before cancel, so when both are pressed only select runs.
                this.OnSelectEntry(selectedEntry, playerIndex);

            }
            else if (input.IsMenuCancel(null, out playerIndex))
            {
               
                this.OnCancel(playerIndex);
            }

            //メニュー数が0の時はここで終了
            if (menuEntries.Count <= 0) return;


            // Entries with at most one choice have nothing to cycle, so the arrows are neither
            // faded nor handled.
            if (menuEntries[selectedEntry].MenuList.Length <= 1) return;

            //矢印値を戻す
            menuEntries[selectedEntry].ArrowLR[0] -= 0.02f;
            menuEntries[selectedEntry].ArrowLR[1] -= 0.02f;

            //インデックスを探索し矢印の方向にインデックスを進める
            int indexNowMenuList = menuEntries[selectedEntry].GetIndex(menuEntries[selectedEntry].Text);

            // Left or right only moves from an index that is not negative.
            if (indexNowMenuList >= 0)
            {
                //メニューが左右をもっていれば、左右ボタンの判定を行う
                if (input.IsRight(null))
                {
                    // The arrow flash and OnMovedEntry happen only when SetIndex returns true.
                    if (menuEntries[selectedEntry].SetIndex(indexNowMenuList + 1)) 
                    {
                        menuEntries[selectedEntry].ArrowLR[1] = 1f;
                        this.OnMovedEntry(selectedEntry, PlayerIndex.One);
                    }

                }
                else if (input.IsLeft(null))
                {
                    if (menuEntries[selectedEntry].SetIndex(indexNowMenuList - 1)) 
                    {
                        menuEntries[selectedEntry].ArrowLR[0] = 1f;
                        this.OnMovedEntry(selectedEntry, PlayerIndex.One);
                    }
                }
            }
            


        }

        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // This guard allows selecting on an empty menu without indexing the list.
            if (menuEntries.Count == 0) return;
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }
        protected virtual void OnMovedEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (menuEntries.Count == 0) return;
            menuEntries[entryIndex].OnMovedEntry(playerIndex);

        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// the menu screen handler for exit screen
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
           
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Updates the locations of the menu entries. By default, the menu is drawn
        /// as a very basic list down the middle of the screen.
        /// メニューの要素の位置を調整する
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            //項目の位置を調整

            // 遷移位置に基づいて、メニューを左から右にスライドさせます。
            float transitionOffset = 0;

            float add = 64;

            // The block height is estimated at 48 per entry, while entries are spaced 64 apart.
            // For example, with 4 entries the height is 192, OffSetY is iMiddle - 96 - 128, and
            // the first entry sits at OffSetY + 120.
            int iHeight = menuEntries.Count * 48;

            this.OffSetY = Mgr.iMiddle - iHeight / 2 - 128;
            Vector2 position = new Vector2(0f, this.OffSetY + 120);

            // メニュー内の各項目をループしている間は、それぞれの位置を更新します。
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuButton menuEntry = menuEntries[i];

                //中心
                position.X = Mgr.GraphicsDevice.Viewport.Width / 2 - menuEntry.GetWidth(this) / 2;

                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                // set the entry's position
                menuEntry.Position = position;
                // The rectangle is centred vertically on Position.Y, using the entry's own width
                // and height.
                menuEntry.Rect = new Rectangle((int)position.X, (int)position.Y - menuEntry.GetHeight(this) / 2, menuEntry.GetWidth(this), menuEntry.GetHeight(this));

                //addの数値だけ移動する
                position.Y += add;



            }
        }
        public int OffSetY { get; set; }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested menu entry.
            // and cycle the alpha and scaling based on whether the menu item
            //is selected or not
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active menu highlights an entry, so a menu under a focused screen shows
                // no selection.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // 1 - p² makes the title color fade in quickly near the end of the transition. For
            // example, p = 0.5 gives 0.75.
            float transitionOffset = 1f - (float)Math.Pow(TransitionPosition, 2);
            // update each of the menu entries' locations once
            UpdateMenuEntryLocations();

            GraphicsDevice graphics = Mgr.GraphicsDevice;
            SpriteBatch spriteBatch = Mgr.spriteBatch;
            SpriteFont font = Mgr.iFont["MSG"];

            // 単一のバッチでメニューエントリを描画します。
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);


            // Draw each menu entry in turn
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuButton menuEntry = menuEntries[i];
                // 選択中の項目を強調表示する
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }



            //タイトル表示
            Vector2 middle = new Vector2(graphics.Viewport.Width / 2, OffSetY + 56);

            // A null title is treated as empty instead of being passed to the lookup and
            // MeasureString.
            if (menuTitle == null) menuTitle = "";
             
            string strInput = menuTitle;
            strInput = CsLanguage.getLanguage(strInput);

            Vector2 origin = font.MeasureString(strInput) / 2f;
            Color color = new Color(77, 64, 40) * transitionOffset;

            // The test compares the untranslated title, so a menu titled メニュー draws no title in
            // either language.
            if (menuTitle != "メニュー")
            {
                spriteBatch.DrawString(font, strInput, middle, color, 0, origin, 1, SpriteEffects.None, 0);
            }

            //カーソルボタンを表示

            // With no entries, the navi takes the place of the first one.
            int heightNavi = menuEntries.Count > 0 ? (int)menuEntries[menuEntries.Count - 1].Position.Y + 32 : OffSetY + 120;

            Mgr.iDrawButtonNavi(spriteBatch, new Vector2(Mgr.iCenter, heightNavi), new string[] { "A_決定", "+_選択", "B_戻る" }, new float[] { 1, 1, 1 },1f, iNaviViewStyle.Yoko);


            spriteBatch.End();

            
        }
    }
}
