/*
 * Keeps a list of GameScreen objects and runs them each frame. It also holds the game's shared
 * services: textures, fonts and sound instances, random helpers, layout rectangles, firework
 * particle systems and the storage-device save/load flow. LoadContent builds the particle systems,
 * the gameplay component and the asset dictionaries, and every later lookup by lower-case key
 * depends on them. Update records the frame time, walks the screens from top to bottom so that
 * only the first active one receives input, then advances the save/load request state machine in
 * iFileLoops. Draw paints the background, then each visible screen, then a loading overlay.
 * Fireworks start in SetFireworks, and PSFireBall's lost-particle callback bursts them into
 * PsFireWorks with sounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Particles2DPipelineSample;

namespace selnero
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    ///  methods at the appropriate times, and automatically routes input to the
    ///  topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region    Field

        /// <summary>
        ///        キャラ画像用テクスチャ TECSTSL の文字
        /// </summary>
        public const string mj3041 =
        " 0123456789.,=:;&#()<>@*+|+-/!#ABCDEFGHIJKLMNOPQRSTUVWXYZ     " +
        "abcdefghijklmnopqrstuvwxyz     " +
        "";

        /// <summary>
        /// Settings and progress that are serialized as XML to the save file. The load and delete
        /// callbacks replace the whole object, and its Vibration value scales rumble strength in
        /// iVibrationSet.
        /// </summary>
        public GameSaveData gData = new GameSaveData();
        /// <summary>
        /// Created in LoadContent. Update calls it without a null check, so Update must not run
        /// before content is loaded.
        /// </summary>
        public InputState input;

        /// <summary>
        /// Shared batch for the manager's draw helpers. DrawScBoxText, iDrawFont3041 and the Draw
        /// helpers expect the caller to have already called Begin on it.
        /// </summary>
        public SpriteBatch spriteBatch;
        /// <summary>
        /// A 1x1 white texture built in LoadContent. It fills areas when tinted, and gTex returns
        /// it for unknown keys.
        /// </summary>
        public Texture2D blankTexture;

        /// <summary>
        /// 全体処理モード
        /// </summary>
        public iMode iNowMode = iMode.i10GameInit;

        /// <summary>
        /// Cleared by CloseCheck when the close-wait mode starts.
        /// </summary>
        public bool blnCloseFlg = false;
        public float iRedAlpha = 0.0f;
        public TestModeS iTestMode = TestModeS.eNothing;

        /// <summary>
        /// Becomes true only after base.Initialize has run, which is where the graphics device is
        /// ready. Until then AddScreen and RemoveScreen skip the screens' LoadContent and
        /// UnloadContent calls.
        /// </summary>
        private bool isInitialized;
        
        /// <summary>
        ///  背景の何番目か 
        /// </summary>
        public int iNowIndex = 0;
        /// <summary>
        /// レア背景か
        /// </summary>
        public bool IsRareDraw = false;
        public int RankLevels = 0;//現在のランクが入っている。

        /// <summary>
        /// The shared random source for the chance helpers, RandomBetween and the firework colour
        /// and type choices, seeded from the tick count.
        /// </summary>
        public Random iRnd = new Random(Environment.TickCount);
        /// <summary>
        /// Keyed by the lower-case sound name without its "se_" prefix, for example "fire_1" or
        /// "engineloop"; iPlay and the other sound helpers lower-case their argument before looking
        /// it up.
        /// </summary>
        public Dictionary<string, Snd> iSound = new Dictionary<string, Snd>();
        /// <summary>
        /// Keyed by the part of the asset name after the last underscore, so "Font_MSG" is stored
        /// as "MSG". The lookup is case-sensitive, unlike iTex, and the draw helpers read
        /// iFont["MSG"] directly.
        /// </summary>
        public Dictionary<string, SpriteFont> iFont = new Dictionary<string, SpriteFont>();
        public Color ModeColor = Color.White;

        public Charas iHums = new Charas();
        public Charas iShipStart = new Charas();
        public Charas[] iShipM = new Charas[5];
        public Charas iRobo = new Charas();
        public Charas iArea = new Charas();
        public Charas iHitZone = new Charas();

        /// <summary>
        /// Keyed by the lower-case part of the asset name after the last underscore, so
        /// "goolin_mapback00" is stored as "mapback00". Read it through gTex, which lower-cases the
        /// key for you.
        /// </summary>
        public Dictionary<string, Texture2D> iTex = new Dictionary<string, Texture2D>();
        public GameComponent gcm;
        /// <summary>
        /// Eleven burst systems, indexes 0 to 10, created in LoadContent; evLostEvent picks one of
        /// them for each burst.
        /// </summary>
        public ParticleSystem[] PsFireWorks;
        public ParticleSystem PSFireSmoke;
        public ParticleSystem PSFireBall;
        /// <summary>
        /// Round-robin counters, one per firework sound family, each cycling 1 to 5 so that
        /// consecutive bursts use different sound instances.
        /// </summary>
        private int curNumf = 0;
        private int curNumb = 0;
        private int curNumw = 0;

        /// <summary>
        /// Storage container name and XML file name, shared by the load, save and delete callbacks.
        /// </summary>
        public string iSaveFilePath = "GOOLIN_Data";
        public string iSaveFileName = "GOOLIN_GameData.xml";
        /// <summary>
        /// Draw reads element 0 as the background number and element 3 as the rare-overlay number,
        /// each formatted as two digits, so 0 becomes "mapback00".
        /// </summary>
        public int[] iMapPicIndex = new int[4];
        /// <summary>
        /// The mode to enter after the wait set up by iSetWaitNextMode, paired with iNxtTimer.
        /// </summary>
        public iMode iNxtMode = iMode.iWait;
        public GameStateManagementGame game;
        /// <summary>
        /// Launch-sound counter, cycling 1 to 5 in SetFireworks to choose among "firepyu_1" to
        /// "firepyu_5".
        /// </summary>
        public int pyu = 0;
        public eStateMain iNxtStateMain = eStateMain.eTitle;
        /// <summary>
        /// Deadline in paused-adjusted milliseconds, comparable with TTM_Total.
        /// </summary>
        public double iNxtTimer = 0;

        int oldMouseCnt = 0;
        private Vector2 oldMouse = Vector2.Zero;
        /// <summary>
        /// The GameTime of the latest Update. TTM_Total and TTM_One read it, so they need Update to
        /// have run at least once.
        /// </summary>
        GameTime FinalGameTime;
        /// <summary>
        /// Null while a message box answer is pending. CallbackShowMessageBox fills in the chosen
        /// button index, and iFileLoops polls this value in its *CancelMsg states.
        /// </summary>
        public int? messageBoxResult = null;

        /// <summary>
        /// Button order matters: iFileLoops treats index 0 as retrying device selection and any
        /// other index as going back to the opening screen.
        /// </summary>
        public string[] btnSvDvSel_J = new String[2] { "保存機器を選択する", "タイトルに戻る" };
        public string[] btnSvDvSel_E = new String[2] { "Select the device", "Back to Title" };
        public string msgDevReSelect = "ゲームを続けるには機器を選択してください。";
        public Vector4 NowBlockSize = Vector4.Zero;

        /// <summary>
        /// Keeps the game as its derived type so that LoadContent can add components and build
        /// screens from it.
        /// </summary>
        public ScreenManager(GameStateManagementGame _game)
            : base(_game)
        {
            game = _game;
        }

        /// <summary>
        /// Lower-cases the key so that mixed-case callers such as "MapBack00" or "Controller" find
        /// the stored entry.
        /// </summary>
        public Texture2D gTex(string key)
        {
            string gKey = key.ToLower();
            if (iTex.ContainsKey(gKey))
            {
                return iTex[gKey];
            }
            else
            {
                // An unknown key does not throw. The caller gets the blank texture, so a mistyped
                // name draws a solid tinted rectangle instead of the image.
                return blankTexture;
            }
        }

        /// <summary>
        /// Scales Src uniformly to the largest size that fits inside Dst, keeping its aspect ratio,
        /// and centres it. For Src 100x50 in Dst 400x400, 400/100=4 is not greater than 400/50=8,
        /// so the width ratio 4 is used: the size is 400x200 and the rectangle is (0,100,400,200).
        /// </summary>
        public Rectangle ResizeRct(Rectangle Src, Rectangle Dst)
        {
            float srcW = Src.Width;
            float srcH = Src.Height;

            float dstW = Dst.Width;
            float dstH = Dst.Height;
            float fitW, fitH, ratio;
            // The smaller of the two ratios is always chosen, so the fitted size never overflows
            // either side of Dst.
            if (dstW / srcW > dstH / srcH)
            {
                ratio = dstH / srcH;
                fitW = srcW * ratio;
                fitH = srcH * ratio;
            }
            else
            {
                ratio = dstW / srcW;
                fitW = srcW * ratio;
                fitH = srcH * ratio;
            }
            // Offsets are truncated to int after centring, so odd leftover space loses at most one
            // pixel on the left or top.
            Rectangle rct = new Rectangle(
                (int)(Dst.Left + dstW / 2f - fitW / 2f),
                (int)(Dst.Top + dstH / 2f - fitH / 2f),
                (int)(fitW),
                (int)(fitH));

            return rct;
        }

        /// <summary>
        /// Built from the current viewport on each read, so it follows any change in resolution.
        /// </summary>
        public Rectangle iAreaFull
        {
            get
            {
                return new Rectangle(0,0,GraphicsDevice.Viewport.Width,GraphicsDevice.Viewport.Height );
            }
        }

        /// <summary>
        /// Insets 64 pixels on the left and right and 36 on the top and bottom; a 1280x720 viewport
        /// gives (64,36,1152,648).
        /// </summary>
        public Rectangle iSafeArea
        {
            get
            {
                return new Rectangle(64, 36, 
                    GraphicsDevice.Viewport.Width-128,
                    GraphicsDevice.Viewport.Height-72);
            }
        }

        /// <summary>
        /// Integer division, so an odd width of 1281 gives a centre X of 640.
        /// </summary>
        public Vector2 VectorCenter
        {
            get
            {
                Viewport vwt = (GraphicsDevice.Viewport);
                return new Vector2(vwt.Width / 2, GraphicsDevice.Viewport.Height/2);
            }
        }

        /// <summary>
        /// The halving is integer division, done before the conversion to float.
        /// </summary>
        public float iCenter
        {
            get
            {
                return GraphicsDevice.Viewport.Width / 2;
            }
        }

        public int iMiddle
        {
            get
            {
                return GraphicsDevice.Viewport.Height / 2;
            }
        }

        /// <summary>
        /// ゲームの再生スペースを取得する
        /// </summary>
        public Rectangle iAreaGame
        {
            get
            {
                // A fixed rectangle for the play field that does not depend on the viewport size.
                return new Rectangle(330, 33, 679, 654);
            }
        }

        /// <summary>
        /// 指定した確率に沿って、第２値を返す
        /// </summary>
        /// <param name="Kakuritsu"></param>
        /// <param name="pri1"></param>
        /// <param name="pri2"></param>
        /// <returns></returns>
        public bool rndKakuBunNo1(int KakuritsuBun)
        {
            // Returns true with a chance of 1 in KakuritsuBun. Next(0,n) yields 0 to n-1 and only
            // 0 counts as true, so 3 gives 1 in 3, 1 always gives true, and zero or a negative
            // value always gives false.
            if (KakuritsuBun <= 0) return false;

            int a = iRnd.Next(0, KakuritsuBun);
            return (a ==0);
        }

        public float RandomBetween(float min, float max)
        {
            // Uniform value in [min, max). Equal bounds return min, as in SetFireworks'
            // RandomBetween(0.2f, 0.2f).
            return min + (float)iRnd.NextDouble() * (max - min);
        }

        /// <summary>
        /// 指定した確率に沿っているかどうか
        /// 実数(0-100)
        /// </summary>
        /// <param name="Kakuritsu"></param>
        /// <returns></returns>
        public bool rndPer100(float Per)
        {
            // Treats Per as a percentage. The roll is in [0,100), so any Per of 100 or more always
            // succeeds, while zero or a negative value always fails.
            if (Per <= 0) return false;
            float a = (float)iRnd.NextDouble() * 100;
            return (a <= Per);
        }

        public double TTM_Total()
        {
            // Total game time minus the milliseconds spent paused, so timers built on it stop
            // while paused. With 10000 ms total and 2500 paused it returns 7500; iTimeClear resets
            // the paused part.
            return FinalGameTime.TotalGameTime.TotalMilliseconds - isPauseTimes;
        }

        public float TTM_One()
        {
            // Returns only the Milliseconds component of the elapsed time, so a 16.67 ms frame
            // gives 16, and a paused frame gives 0.
            if (isPause) return 0;
            return FinalGameTime.ElapsedGameTime.Milliseconds;
        }

        /// <summary>
        /// Callback passed to Guide.BeginShowMessageBox by ShowSelector. Setting messageBoxResult
        /// here is what lets the waiting state in iFileLoops move on.
        /// </summary>
        public  void CallbackShowMessageBox(System.IAsyncResult ar)
        {
            // Null from EndShowMessageBox becomes 0, which iFileLoops handles the same way as the
            // first button.
            this.messageBoxResult = Guide.EndShowMessageBox(ar);

            // If nothing is selected, use the cancel button.
            if (!this.messageBoxResult.HasValue)
                this.messageBoxResult = 0;
        }

        #endregion



        /// <summary>
        /// Ordered bottom to top: the last element is the topmost screen, and Draw paints them in
        /// list order.
        /// </summary>
        private List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// A per-frame copy of screens, so screens added or removed during Update do not disturb
        /// the loop that is running.
        /// </summary>
        private List<GameScreen> screensToUpdate = new List<GameScreen>();


        /// <summary>
        /// Subscribed to PSFireBall in LoadContent. It turns a lost fireball into a firework burst
        /// plus smoke and a sound. Only tags containing "f" do anything, and SetFireworks always
        /// tags them "f-&lt;pattern&gt;".
        /// </summary>
        void evLostEvent(string Tag, Vector2 Pos)
        {
            
            if (Tag.Contains("f"))
            {
                String[] iss = Tag.Split('-');
                int iType = 0;
                // A tag with no dash uses a random type over every burst system, the same as
                // pattern 99.
                if (iss.Length == 1)
                {
                    iType = iRnd.Next(0, PsFireWorks.Length + 1);
                }
                else
                {
                    // int.Parse throws if the text after the dash is not a number. A pattern N
                    // other than 99 gives a random type from 0 to N.
                    iType = int.Parse(iss[1]);
                    if(iType == 99)
                    {
                        iType = iRnd.Next(0, PsFireWorks.Length + 1);               
                    }
                    else
                    {
                        iType = iRnd.Next(0, iType + 1);               
                    }

                }
                
                // Next(0, Length+1) can return Length (11), so it is clamped to 10; with pattern
                // 99 this makes index 10 twice as likely as each of the others.
                if (iType >= PsFireWorks.Length)
                {
                    iType = PsFireWorks.Length - 1;
                }

                // The default palette. Each following 1-in-3 test only runs if the earlier ones
                // failed, so the chances are 1/3, 2/9, 4/27 and 8/81, and the default stays with
                // chance 16/81.
                Color[] cols = new Color[2] { Color.White , Color.RosyBrown  };
                
                if (rndKakuBunNo1(3))
                {
                    cols = new Color[3] { Color.White, new Color(255, 200, 200), new Color(200, 255,120) };
                }
                else
                    if (rndKakuBunNo1(3))
                    {
                        cols = new Color[3] { Color.White, new Color(255, 255, 200), new Color(200, 200, 255) };
                    }
                    else
                        if (rndKakuBunNo1(3))
                        {
                            cols = new Color[2] { new Color(iRnd.Next(100, 200), iRnd.Next(100, 200), iRnd.Next(100, 200)), new Color(255,255,iRnd.Next(100,200))};
                        }
                        else
                            if (rndKakuBunNo1(3))
                            {
                                cols = new Color[2] { new Color(iRnd.Next(200, 255), iRnd.Next(100, 200), iRnd.Next(100, 200)), new Color(255,255,iRnd.Next(100,255))};
                            }
               
                // These tests are independent and each overwrites the last colour, so when several
                // succeed the later one wins; Black, tested last, overrides all the others.
                if (rndKakuBunNo1(5))
                {
                    cols[cols.Length-1] = Color.Yellow;   
                }
                if (rndKakuBunNo1(5))
                {
                    cols[cols.Length-1] = Color.Blue;
                }

                if (rndKakuBunNo1(5))
                {
                    cols[cols.Length-1] = Color.Cyan;
                }
                if (rndKakuBunNo1(8))
                {
                    cols[cols.Length-1] = Color.Orange ;
                }
                if (rndKakuBunNo1(5))
                {
                    cols[cols.Length-1] = Color.Red;
                }
                if (rndKakuBunNo1(6))
                {
                    cols[cols.Length-1] = Color.DarkRed;
                }
                if (rndKakuBunNo1(8))
                {
                    cols[cols.Length-1] = Color.Black;
                }

           
                // The burst starts at the fireball's last position with the chosen palette and a
                // random value between 0.4 and 0.6.
                PsFireWorks[iType].AddParticles("", Pos, Vector2.Zero, RandomBetween(0.4f, 0.6f), 1, 1f, cols);

                // White multiplied by 0.3 gives a faint, 30 percent smoke colour.
                PSFireSmoke.AddParticles("", Pos, Vector2.Zero, RandomBetween(0.6f, 1f), 1, 1, new Color[1] { Color.White * 0.3f });


                // Types 0-1 play "fire", 2-3 play "firew" and 4 and above play "fireb". Each
                // family's counter goes 5, then 6, then back to 1, so a family needs five bursts
                // to reuse an instance.
                if (iType == 0 || iType == 1)
                {
                    curNumf++;
                    if (curNumf > 5)
                    {
                        curNumf = 1;
                    }

                    // iPlay restarts the instance if it is still playing, which is why five
                    // separate instances are kept per family.
                    iPlay("fire_" + curNumf.ToString());
                }
                else if (iType == 2 || iType == 3)
                {
                    curNumw++;
                    if (curNumw > 5)
                    {
                        curNumw = 1;
                    }

                    iPlay("firew_" + curNumw.ToString());

                }
                else if (iType >= 4)
                {
                    curNumb++;
                    if (curNumb > 5)
                    {
                        curNumb = 1;
                    }

                    iPlay("fireb_" + curNumb.ToString());

                }
            }
        }

        /// <summary>
        /// Launches iQty fireballs from the bottom edge of the screen, spaced w apart from minx.
        /// Shift+H calls it with 10 and 100, so launches are at x 0, 100 and so on up to 900. The
        /// tag carries iPtn to evLostEvent, which uses it to choose the burst type.
        /// </summary>
        public void SetFireworks(int iQty, int iPtn, float iSpeed, float minx, float w)
        {
            // One random pitch, within ±0.2, for this launch's sound; iPlayPitch clamps pitch to
            // [-1, 1] anyway.
            float Pitch = RandomBetween(-0.2f, 0.2f);
            float iScale = RandomBetween(0.5f, 1.4f);
          
            pyu++;
            if (pyu > 5)
            {
                pyu = 1;

            }

            iPlayPitch("firepyu_" + pyu.ToString(), Pitch);
            this.PSFireBall.iEventRise = true;

            for (int i = 0; i < iQty; i++)
            {
                // Launch points run left to right; with a negative w they would run right to left.
                float x = minx + w * i;
                Vector2 gPositionBase =new Vector2(x, iAreaFull.Bottom);

                int iLp;
                string Tag;
                // The loop body runs once, for iLp 0, so each launch point gets exactly one tagged
                // fireball, with no vertical offset.
                for (iLp = 0; iLp < 1; iLp++)
                {
                    Tag = "";
                    if (iLp == 0)
                    {
                        Tag = "f-" +  iPtn.ToString();
                    }
                    Color[] cols = new Color[2] { Color.White, Color.Black };
                    this.PSFireBall.AddParticles(Tag, gPositionBase + new Vector2(0, -iLp * 15), new Vector2(0, -4), RandomBetween(0.2f, 0.2f), 1, iSpeed, cols);
                }
            }
        }
        #region Initialization



        /// <summary>
        /// In XNA, DrawableGameComponent.Initialize calls LoadContent, so the asset dictionaries
        /// exist by the time isInitialized turns true.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }
        /// <summary>
        /// Puts the manager into iWait with a deadline in paused-adjusted time. With TTM_Total at
        /// 5000 and WaitTimer 1500, iNxtTimer becomes 6500.
        /// </summary>
        public void iSetWaitNextMode(double WaitTimer, iMode _NxtMode)
        {
            this.iNowMode = iMode.iWait;
            this.iNxtMode = _NxtMode;
            this.iNxtTimer = TTM_Total() + WaitTimer;
        }
        /// <summary>
        /// Sets only the target main state and the deadline; iNowMode is left as it is.
        /// </summary>
        public void iSetWaitNextMode(GameTime gt, double WaitTimer, eStateMain _NxtStateMain)
        {
            this.iNxtStateMain = _NxtStateMain;
            this.iNxtTimer = TTM_Total() + WaitTimer;
        }
        /// <summary>
        /// Returns cell num of a grid with xMax columns of w×h cells, counting row by row. For num
        /// 7, xMax 3 and a 32x16 cell, that is column 1, row 2, giving (32,32,32,16). An xMax of 0
        /// throws DivideByZeroException.
        /// </summary>
        public Rectangle iGetCouldParts(int num,int xMax,int w,int h)
        {
            Rectangle r = new Rectangle();
            int iDivMax = xMax;

            int iX = 0;
            int iY = 0;

            iX = num % iDivMax;
            iY = num / iDivMax;

            r = new Rectangle(iX * w, iY * h, w, h);
            return r;
        }
        /// <summary>
        /// オリジナルテクスチャ用サイズ１の画像から抜き出す
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public Rectangle iGetTexParts(int num)
        {
            // Cells are 32x32 in rows of 15, with a 1-pixel border and a 1-pixel gap between
            // cells.
            Rectangle r = new Rectangle();
          
                    int iDivMax = 15;

                    int iX = 0;
                    int iY = 0;

                    iX = num % iDivMax;
                    iY = num / iDivMax;

                    // num 16 is column 1, row 1, giving x = 1+33 = 34 and y = 1+32+1 = 34, so
                    // (34,34,32,32).
                    r = new Rectangle(1 + iX * 33, 1 + iY * 32 + iY, 32, 32);

            return r;
        }

        /// <summary>
        /// テクスチャの一部
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="texSrc"></param>
        /// <param name="rctSrc"></param>
        /// <param name="iColor"></param>
        /// <returns></returns>
        public RenderTarget2D iSetTextureColor(RenderTarget2D tex, int x, int y, Texture2D texSrc, Rectangle rctSrc,Color iColor)
        {
            // Stamps the shape of a source region onto tex in one colour. Every source pixel not
            // equal to Color.Transparent sets the matching destination pixel to iColor. The result
            // is a new render target and tex is disposed, so the caller must replace its reference
            // with the return value.
            int iW = tex.Width;
            int iH = tex.Height;

            Color[] tex_rgb_Dst = new Color[iW * iH];
            tex.GetData(tex_rgb_Dst);

            int iW1 = texSrc.Width;
            int iH1 = texSrc.Height;

            Color[] tex_rgb_Src = new Color[iW1 * iH1];
            texSrc.GetData(tex_rgb_Src);

            int iNowX=0;
            int iNowY = 0;

            for (int ix = rctSrc.X; ix < rctSrc.X + rctSrc.Width; ix++)
            {
                iNowX = ix - rctSrc.X;
                for (int iy =rctSrc.Y; iy < rctSrc.Y + rctSrc.Height; iy++)
                {
                    iNowY = iy - rctSrc.Y;

                    // Only an exact (0,0,0,0) pixel is skipped, so a zero-alpha pixel with any
                    // colour channels set still gets painted.
                    if (tex_rgb_Src[ix + iy * iW1] != Color.Transparent)
                    {
                        // The destination index is a single linear offset, so this check only
                        // keeps writes inside the array. A region wider than the space to the
                        // right of x continues onto the next row.
                        if (x + y * iW + (iNowX + iNowY * iW) < tex_rgb_Dst.Length)
                        {
                            tex_rgb_Dst[x + y * iW + (iNowX + iNowY * iW)] = iColor;
                            
                        }
                    }
                }
            }

            RenderTarget2D texFin = new RenderTarget2D(tex.GraphicsDevice, iW, iH);
            texFin.SetData(tex_rgb_Dst);

            tex.Dispose() ;
            return texFin;
        }

        /// <summary>
        ///  テクスチャ　に　テクスチャ
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="texSrc"></param>
        /// <param name="rctSrc"></param>
        /// <returns></returns>
        public RenderTarget2D iSetTexTex(RenderTarget2D tex, int x, int y, Texture2D texSrc, Rectangle rctSrc)
        {
            // Copies a source region into tex at (x,y) unchanged, transparent pixels included. The
            // same linear indexing is used, with no bounds check, so the region must fit inside
            // tex or IndexOutOfRangeException is thrown. tex is disposed and the new target
            // returned.
            int iW = tex.Width;
            int iH = tex.Height;

            Color[] tex_rgb_Dst = new Color[iW * iH];
            tex.GetData(tex_rgb_Dst);

            int iW1 = texSrc.Width;
            int iH1 = texSrc.Height;

            Color[] tex_rgb_Src = new Color[iW1 * iH1];
            texSrc.GetData(tex_rgb_Src);

            int iNowX = 0;
            int iNowY = 0;

            for (int ix = rctSrc.X; ix < rctSrc.X + rctSrc.Width; ix++)
            {
                iNowX = ix - rctSrc.X;
                for (int iy = rctSrc.Y; iy < rctSrc.Y + rctSrc.Height; iy++)
                {
                    iNowY = iy - rctSrc.Y;
                    tex_rgb_Dst[x + y * iW + (iNowX + iNowY * iW)] = tex_rgb_Src[ix + iy * iW1];

                }
            }

            RenderTarget2D texFin = new RenderTarget2D(tex.GraphicsDevice, iW, iH);
            texFin.SetData(tex_rgb_Dst);

            tex.Dispose();
            return texFin;
        }

        /// <summary>
        /// Unloads the content of every screen still in the list; the base implementation is not
        /// called.
        /// </summary>
        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public void iTimeClear()
        {
            // After this, TTM_Total equals raw total game time again, so deadlines computed before
            // the call shift by the paused time that was dropped.
            isPauseTimes = 0;
        }

        /// <summary>
        /// Order matters. The particle systems and gameplay component are registered as game
        /// components first, then the input, batch, blank texture and asset dictionaries are built.
        /// The language dictionary is set up last, before the mode is reset.
        /// </summary>
        protected override void LoadContent()
        {

            int iPsMax = 10;
            // Element i loads "fireworks/xml_fireworks" plus i as two digits, 00 to 10.
            PsFireWorks = new ParticleSystem[iPsMax + 1];
            for (int i = 0; i <= iPsMax; i++)
            {
                PsFireWorks[i] = new ParticleSystem(this.game, "fireworks/xml_fireworks" + i.ToString("00"));

                // DrawOrder is assigned twice; the second value, 2, is the one that stays in
                // effect.
                PsFireWorks[i].DrawOrder = 200;
                this.game.Components.Add(PsFireWorks[i]);

                PsFireWorks[i].UpdateOrder = 0;
                PsFireWorks[i].DrawOrder = 2;

            }

            PSFireSmoke = new ParticleSystem(this.game, "fireworks/xml_firesmoke");
            PSFireSmoke.DrawOrder = 100;
            this.game.Components.Add(PSFireSmoke);
            

            PSFireSmoke.DrawOrder = 1;

            PSFireBall = new ParticleSystem(this.game, "fireworks/xml_fireball");
            PSFireBall.DrawOrder = 100;

            // This subscription is the link from rising fireballs to bursts; without it, fireballs
            // disappear with no explosion.
            PSFireBall.evLostEvent += new iEventParticle(evLostEvent);


            PSFireBall.DrawOrder = 1;
            this.game.Components.Add(PSFireBall);


            //Input設定
            this.gps = new GameplayScreen(this.game, this);
            // The gameplay component is registered but stays hidden and disabled until
            // iSetGpsVisible(true) or BackMenu switches it on.
            this.game.Components.Add(gps);
            this.gps.UpdateOrder = 100;
            this.gps.DrawOrder = 100;
            this.gps.Visible = false;
            this.gps.Enabled = false;

            
            // ジェスチャのモードを止める。
            TouchPanel.EnabledGestures = GestureType.None;
            input = new InputState(this.game);

            ContentManager content = Game.Content;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            blankTexture = new Texture2D(GraphicsDevice, 1, 1, false , SurfaceFormat.Color);
            Color[] cs = new Color[1];
            for (int i = 0; i < cs.Length; i++)
            {
                cs[i] = Color.White;
            }
            blankTexture.SetData(cs);
            // iSound and iTex are emptied so their Add calls start from empty dictionaries.
            iSound.Clear();
            iTex.Clear();

            String[] fontName = new String[] { "Font_MSG", "Font_ARIAL" };
            string[] vs;
            for (int iLp = 0; iLp < fontName.Length; iLp++)
            {
                SpriteFont font = content.Load<SpriteFont>("Fonts/" + fontName[iLp]);
                vs = fontName[iLp].Split('_');
                // The key is the final segment of the name, so "Font_ARIAL" is stored as "ARIAL".
                iFont.Add(vs[vs.Length - 1], font);
            }
       
            string[] TextureName = new String[] { 
                 "parts_blank",
                 "parts_controller",
                 "parts_font3041",
                 "parts_kiwaku",
                 "parts_luckymark",
                 "parts_yajirusi",
                 "parts_green",

                 "goolin_area",
                 "goolin_ship",
                 "goolin_hums",
                 "goolin_robo",
                 "goolin_frame",
                 "goolin_ship00",
                 "goolin_ship01",
                 "goolin_ship02",
                 "goolin_ship03",
                 "goolin_ship04",
                 "goolin_mapback00",
                 "goolin_mapground00",
                 "goolin_mapobje00",
                 "goolin_mapobje01",
                 "goolin_mapobje02",
                 "goolin_maprare00",
                 "goolin_titleback",
                 "goolin_titlerobo",
                 "goolin_logo",
            };
            for (int iLp = 0; iLp < TextureName.Length; iLp++)
            {
                string sKeys = ("Textures/" + TextureName[iLp]);
                Texture2D tex = content.Load<Texture2D>(sKeys);
                vs = TextureName[iLp].Split('_');
                // Dictionary.Add throws on a duplicate key, so the final segments in this list
                // must be unique; "parts_blank" is stored as "blank".
                iTex.Add(vs[vs.Length - 1].ToLower(), tex);
              
            }
           

            string[] SoundName = new string[] { 
                "se_fire_1",
                "se_fire_2",
                "se_fire_3",
                "se_fire_4",
                "se_fire_5",
                "se_firew_1",
                "se_firew_2",
                "se_firew_3",
                "se_firew_4",
                "se_firew_5",
                "se_fireb_1",
                "se_fireb_2",
                "se_fireb_3",
                "se_fireb_4",
                "se_fireb_5",
                "se_firepyu_1",
                "se_firepyu_2",
                "se_firepyu_3",
                "se_firepyu_4",
                "se_firepyu_5",
                "se_fireball_1",
                "se_fireball_2", 
                "se_fireball_3", 
                "se_fireball_4",
                "se_fireball_5", 
                "se_over2",
                "se_overs",
                "se_over",
                "se_gachan",
                "se_slide",
                "se_push",
                "se_updw",
                "se_engine",
                "se_engineloop",
                "se_jetloop",
                "se_face",
                "se_groov",
                "se_hyuu",
                "se_pi_1",
                "se_pi_2",
                "se_pi_3",
                "se_pi_4",
                "se_air",
                "se_connect",
                "se_pia",
                "se_pib",
                "se_oh",
                "se_bomb",
                "se_cong",
                "se_open",

                "se_01",
                "se_02",
                "se_03",
                "se_tou",

                "se_ha",
                "se_windclose",
                "se_run",
                "se_t9kakin",
            };

            string[] soundParts;
            for (int iLp = 0; iLp < SoundName.Length; iLp++)
            {
                Snd snd = new Snd();
                SoundName[iLp] = SoundName[iLp].ToLower();

                soundParts = SoundName[iLp].Split('_');
                // Dropping the first three characters removes "se_", so "se_fire_1" is stored as
                // "fire_1".
                string iKey = SoundName[iLp].Substring(3);

                // The asset name uses only the first two segments, so "se_fire_1" to "se_fire_5"
                // all load "Sounds/se_fire", each with its own instance so they can overlap.
                snd.iName = (soundParts[0] + "_" + soundParts[1]);
                snd.soundeffect = content.Load<SoundEffect>("Sounds/" + snd.iName);
                snd.seIns = snd.soundeffect.CreateInstance();

                // Any key containing "loop", such as "engineloop" or "jetloop", plays on repeat
                // until iStop is called.
                if (iKey.Contains("loop"))
                {
                    snd.seIns.IsLooped = true;
                }
                else
                {
                    snd.seIns.IsLooped = false;

                }
                snd.listener = new AudioListener();
                // Every instance starts at 0.3 volume; iSeVolume can change it later.
                snd.seIns.Volume = 0.3f;
                snd.emitter = new AudioEmitter();


                iSound.Add(iKey, snd);

                }

            iLanguageInit();
            // Once assets are loaded, the manager starts again in game-init mode.
            iNowMode = iMode.i10GameInit;

        }
        #endregion


        #region Draw


        /// <summary>
        ///  ゲーム終了処理
        /// </summary>
        public bool OneTime { get; set; }
        #endregion


        public GameplayScreen gps;
        public bool isBtnMenuCancel = false;
      
        /// <summary>
        /// Milliseconds accumulated while isPause was true. TTM_Total subtracts them, and
        /// iTimeClear clears them.
        /// </summary>
        public double isPauseTimes = 0;
        public bool isPause = false;

        #region GameData Load/Save

        /// <summary>
        /// Storage device wait for the user to select one
        /// </summary>
        public StorageDevice m_StorageDv = null;

        public IAsyncResult IAsyncRslt = null;

        public bool iOpened = false;
        /// <summary>
        /// ロードが終わったとき
        /// </summary>
        public bool iLoaded = false;
        
        /// <summary>
        /// 何かの予定
        /// </summary>
        public int DeviceCancelFlug = 0;

        /// <summary>
        /// 設定セーブだけのフラグ
        /// </summary>
        public bool SaveVolOnly = false;

        /// <summary>
        /// 全部削除していいですよね１
        /// </summary>
        public bool iDeleteGameDataFlug = false;

        /// <summary>
        /// Drives the save/load state machine in iFileLoops. iNone means idle, and
        /// iBeginShowselector only queues a new request from that state.
        /// </summary>
        public eRequest iRequest = eRequest.iNone;
        public eFlug iOpeningFlug = eFlug.None;
 

        /// <summary>
        /// TTM_Total deadline after which the iLoadMae state moves on to iLoad.
        /// </summary>
        public double iLoadMaeNext = 0;


        public string[] status = new string[3] { "load?", "save?", "select?" };

        #endregion

        /// <summary>
        /// セーブが効いているかどうか。
        /// </summary>
        public bool iSaveUse = true;
        
        /// <summary>
        /// 現在保存中の加算値
        /// </summary>
        public int iAddNow { get; set; }



        #region ArrayShuffle

        /// <summary>
        /// An in-place Fisher–Yates shuffle: the array passed in is rearranged and returned, not
        /// copied. Each call seeds a new Random from the tick count, so two calls within the same
        /// tick give the same permutation.
        /// </summary>
        private int[] ArrayShuffle(int[] lst)
        {
            int[] a = lst;
            Random rnd = new Random(Environment.TickCount);
            int i = a.Length;

            while(i > 1)
            {
                i--;
                int j = rnd.Next(i + 1);

                int swap = a[j];
                a[j] = a[i];
                a[i] = swap;
            }

            return a;
        }

        /// <summary>
        /// Returns a shuffled permutation of 0 to max-1; max 0 gives an empty array.
        /// </summary>
        private int[] ArrayShuffle(int max)
        {
            int[] a = new int[max];
            for (int iLp = 0; iLp < max; iLp++)
            {
                a[iLp] = iLp;
            }

            Random rnd = new Random(Environment.TickCount);
            int i = a.Length;

            while (i > 1)
            {
                i--;
                int j = rnd.Next(i + 1);

                int swap = a[j];
                a[j] = a[i];
                a[i] = swap;
            }

            return a;
        }


        #endregion


        #region Update

        /// <summary>
        /// Each frame: record the time, update input, update screens from top to bottom while
        /// handing input to the first active one, advance the storage request machine, then check
        /// the fireworks key.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!isPause)
            {
                FinalGameTime = gameTime;
            }
            else
            {
                // FinalGameTime is refreshed either way; a paused frame also adds its elapsed time
                // to isPauseTimes, which freezes TTM_Total.
                FinalGameTime = gameTime;
                isPauseTimes += gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            input.Update(gameTime, isPause);

            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the window is inactive, every screen is told another screen has focus, so none
            // handles input this frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                // Popping from the end visits the topmost screen first.
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // Only the first screen that is active or transitioning on receives input,
                    // then the flag blocks every screen below it.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // A non-popup screen marks everything beneath it as covered; a popup leaves
                    // the screens below uncovered.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Storage requests advance once per frame, after the screens, so a request queued by a
            // screen this frame starts at once.
            iFileLoops();

            if (input.OnPressShift(Keys.H, true))
            {
                // Ten fireballs with pattern 99 (random burst types), speed 1.2, launched at x 0,
                // 100 and so on up to 900.
                SetFireworks(10, 99, 1.2f, 0f, 100f);
            }
        }

        #endregion


        #region friendly

        /// <summary>
        /// 文字列をスクリーンへ出力する
        /// for スコア表示．．
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="xy"></param>
        /// <param name="c"></param>




        public void DrawScBoxText(string txt, Rectangle rct, Color c, iAlignStyle al, float sc1)
        {
            // Null text draws nothing. The text goes through CsLanguage.getLanguage, is measured
            // at scale sc1, then shrunk to fit the width and then the height. Example: 400x40 text
            // in a 200x100 box gives a shrink of 0.5 and a drawn size of 200x20. The text is
            // always centred vertically, and a caller's Begin is required.
            if (txt == null) return;

            float sc = 1;
            txt = CsLanguage.getLanguage(txt);
            Vector2 gSize = iFont["MSG"].MeasureString(txt);
            gSize *= new Vector2(sc1, sc1);

            Vector2 gSizeBake = gSize;
            if (gSize.X > rct.Width)
            {
                sc = rct.Width / gSize.X;
                gSize *= new Vector2(sc, sc);
            }

            if (gSize.Y > rct.Height)
            {
                sc = rct.Height / gSize.Y;
                gSize *= new Vector2(sc, sc);
            }
            // Both shrink steps multiply gSize, so the ratio of final to measured width is the
            // combined shrink used in the draw scale sc1*sc.
            sc = gSize.X / gSizeBake.X;

            int X = 0;
            if (al == iAlignStyle.Center) X = rct.Left + (rct.Width / 2) - (int)(gSize.X / 2);
            else if (al == iAlignStyle.Right) X = rct.Left + rct.Width - (int)(gSize.X);
            else X = rct.Left;


            int y = rct.Top + (rct.Height / 2) - (int)(gSize.Y / 2);
            // Any colour other than white gets a 60 percent white shadow one pixel down and to the
            // right, drawn first so the text sits on top.
            if (c != Color.White)
            {
                spriteBatch.DrawString(iFont["MSG"], txt,
                    new Vector2(X + 1, y + 1),
                    Color.White * .6f,
                    0, Vector2.Zero, (sc1 * sc), SpriteEffects.None, 0);
            }

            spriteBatch.DrawString(iFont["MSG"], txt,
            new Vector2(X, y),
            c,
            0, Vector2.Zero, (sc1 * sc), SpriteEffects.None, 0);

        }

        public void DrawScBoxText(string txt, Rectangle rct, Color c, iAlignStyle al)
        {
            DrawScBoxText(txt, rct, c, al, 1);
        }
        #endregion

        /// <summary>
        /// 現在の画面がどういふ表示をされているか。
        /// </summary>
        private void TraceScreens()
        {
            List<string> screenNames = new List<string>();
            foreach (GameScreen screen in screens)
            {
                screenNames.Add(screen.GetType().Name);
            }

        }

        
   /// <summary>
   /// Background first, so screens draw over it. The key "MapBack" plus the index, for example
   /// "MapBack00", is lower-cased by gTex.
   /// </summary>
   public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin();
            spriteBatch.Draw(gTex("MapBack" + iMapPicIndex[0].ToString("00")), iAreaFull, null, Color.White);
            if (IsRareDraw)
            {
                spriteBatch.Draw(gTex("maprare" + iMapPicIndex[3].ToString("00")), iAreaFull, null, Color.White);
            }
            spriteBatch.End();


            // List order means lower screens are painted first and the topmost last; hidden
            // screens are skipped.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }

            // While a load is in progress the whole frame is dimmed to 80 percent black with a
            // loading caption; the state changes once CallbackLoadGameData finishes.
            if (iRequest == eRequest.iLoadBegin)
            {
                this.spriteBatch.Begin();
                spriteBatch.Draw(gTex("Blank"), iAreaFull, Color.Black*0.8f);

                // The leading underscore gives an empty mark, so no controller icon is drawn
                // before the caption.
                iDrawButtonNavi(spriteBatch, new Vector2(iCenter, iMiddle), new string[] { "_LOADING・・・" }, new float[] { 1 }, 1.0f, iNaviViewStyle.Tate);
                this.spriteBatch.End();


            }
           
        }

        #region Draw Help

        /// <summary>
        /// Each entry is "mark_text". A one-character mark found in "ABXYRL+rl12bs " selects a 64px
        /// cell at Chara*65+1 in the controller texture, an empty mark shifts left half an icon,
        /// and a mark not found draws text only. Entries without exactly one underscore are
        /// skipped. Yoko lays items out horizontally, Tate vertically. A caller's Begin is
        /// required, and iAlpha must be at least as long as iText.
        /// </summary>
        public void iDrawButtonNavi(SpriteBatch sb, Vector2 iPos, String[] iText, float[] iAlpha, float iScale, iNaviViewStyle istyle)
        {
            Vector2 iBasePos = iPos;
            int iTextLeft = (int)(30.0f * iScale);
            int iflamW = 4;

            // Starts with one 48px icon slot per entry, then the loop adds each scaled text width
            // and records the widest.
            float iPutW = iText.Length * 48 * iScale;
            float iMaxText = 0;

            for (int iLp = 0; iLp < iText.Length; iLp++)
            {
                String[] t1 = iText[iLp].Split('_');
                if (t1.Length == 2)
                {
                    String sInfo = CsLanguage.getLanguage(t1[1]);
                    float w =iFont["MSG"].MeasureString(sInfo).X * iScale;
                    iPutW += w;
                    if (w > iMaxText) iMaxText = w;
                  }
            }
            // Centres the row horizontally. Two texts 100 and 60 wide at scale 1 give iPutW 96+160
            // = 256, so the start shifts left by 128 + 15 + 2 = 145 (the gaps use integer halves).
            if(istyle == iNaviViewStyle.Yoko) iBasePos.X -= iPutW / 2 + (iTextLeft * (iText.Length - 1) / 2 * iScale) + (iflamW * (iText.Length - 1) / 2 * iScale);

            // Tate centres on the widest text, then moves right by 32*scale to leave room for
            // icons drawn 64px left of the text.
            if (istyle == iNaviViewStyle.Tate) iBasePos.X -= iMaxText / 2 - (32 * iScale);

            for (int iLp = 0; iLp < iText.Length; iLp++)
            {
                String[] t1 = iText[iLp].Split('_');
                if (t1.Length == 2)
                {
                    String sInfo = CsLanguage.getLanguage(t1[1]);

                    string GamepadMarks = "ABXYRL+rl12bs ";
                    int Chara = GamepadMarks.IndexOf(t1[0]);

                    if (t1[0] == "") iBasePos.X -= (48 * iScale) / 2;
                    else if (Chara >= 0)
                    {
                        Rectangle rct = new Rectangle();
                        if (istyle == iNaviViewStyle.Yoko) rct = new Rectangle((int)iBasePos.X, (int)iBasePos.Y, (int)(48 * iScale), (int)(48 * iScale));
                        if (istyle == iNaviViewStyle.Tate) rct = new Rectangle((int)iBasePos.X - 64, (int)iBasePos.Y, (int)(48 * iScale), (int)(48 * iScale));
                        sb.Draw(gTex("Controller"), rct, new Rectangle(Chara * 65 + 1, 1, 64, 64), Color.White * iAlpha[iLp]);
                    }
                    if (istyle == iNaviViewStyle.Yoko) iBasePos.X += (int)((48 + iflamW) * iScale);
                    // A black copy one pixel right and one pixel lower acts as a shadow behind the
                    // white text.
                    sb.DrawString(iFont["MSG"], sInfo, iBasePos + new Vector2(1, 7), Color.Black, 0f, Vector2.Zero, iScale, SpriteEffects.None, 0f);
                    sb.DrawString(iFont["MSG"], sInfo, iBasePos + new Vector2(0, 6), Color.White * iAlpha[iLp], 0f, Vector2.Zero, iScale, SpriteEffects.None, 0f);

                    if (istyle == iNaviViewStyle.Yoko)
                    {
                        iBasePos.X += iFont["MSG"].MeasureString(sInfo).X * iScale + (iTextLeft * iScale);
                    }
                    if (istyle == iNaviViewStyle.Tate)
                    {
                        iBasePos.Y += 48 * iScale;
                    }


                }
            }

        }

        public void iDrawHelpExplan(SpriteBatch sb, Vector2 iPos, String[] iText, float[] iAlpha)
        {
            iDrawHelpExplan( sb,  iPos,  iText,  iAlpha, iAlignStyle.Center);
        }
        /// <summary>
        /// Draws one line per "tag_text" entry at 0.8 scale, stepping down int(36*0.8) = 28 px per
        /// line and aligning on the widest line. A tag "controllerX" draws the gamepad icon for X
        /// to the left of the line. Other tags only draw text, in SaddleBrown.
        /// </summary>
        public void iDrawHelpExplan(SpriteBatch sb, Vector2 iPos, String[] iText, float[] iAlpha, iAlignStyle iAlign)
        {
            Vector2 iBasePos = iPos;
            float iScale = 0.8f;
            float iPutW = iText.Length * 48 ;
            float iMaxText = 0;

            for (int iLp = 0; iLp < iText.Length; iLp++)
            {
                String[] t1 = iText[iLp].Split('_');
                if (t1.Length == 2)
                {
                    String sInfo = CsLanguage.getLanguage(t1[1]);
                    float w = iFont["MSG"].MeasureString(sInfo).X * iScale;
                    iPutW += w;
                    if (w > iMaxText) iMaxText = w;
                }
            }

            switch (iAlign)
            {
                case iAlignStyle.Center:
                    iBasePos.X -= iMaxText / 2;
                    break;
                case iAlignStyle.Right:
                    iBasePos.X -= iMaxText;
                    break;
                case iAlignStyle.Left:
                    break;
                default:
                    break;
            }

            for (int iLp = 0; iLp < iText.Length; iLp++)
            {
                String TagPng = null;
                String[] t1 = iText[iLp].Split('_');
                int iNo=0;
                Rectangle rct;
                if (t1.Length == 2)
                {
                    String sInfo = CsLanguage.getLanguage(t1[1]);

                        if (t1[0].IndexOf("chip")>-1)
                        {
                            TagPng = "chip";
                            // For "chip3" this takes the last character and parses it, so a tag
                            // not ending in a digit throws FormatException.
                            int Chara = int.Parse(t1[0].Substring(t1[0].Length-1 - t1[0].IndexOf("chip")));

                        }else
                            if (t1[0].IndexOf("controller") > -1)
                            {
                                TagPng = "controller";
                                // For "controllerA" the length is 11 and the prefix starts at 0,
                                // so Substring(10) gives "A", which gives icon index 0.
                                String sChara = t1[0].Substring(t1[0].Length - 1 - t1[0].IndexOf("controller"));
                                string GamepadMarks = "ABXYRL+rl12bs";
                                iNo = GamepadMarks.IndexOf(sChara);

                            }
                            else
                            {
                                TagPng = t1[0];
                            }
                        switch (TagPng)
                            {
                                  
                                case "chip":
                                    break;
                                case "controller":
                                      // The icon is 38*0.8 = 30 px square, placed about 33 px left
                                      // of the text and 6 px down to line up with it.
                                      rct = new Rectangle((int)iBasePos.X-(int)(42* iScale), (int)iBasePos.Y+6 , (int)(38 * iScale), (int)(38 * iScale));
                                    sb.Draw(gTex(TagPng), rct, new Rectangle(iNo * 65 + 1, 1, 64, 64), Color.White * iAlpha[iLp]);

                                    break;
                            }
                        sb.DrawString(iFont["MSG"], sInfo, iBasePos + new Vector2(0, 6), Color.SaddleBrown  * iAlpha[iLp], 0f, new Vector2(0,0), iScale, SpriteEffects.None, 0f);

                            iBasePos.Y += (int)(36 * iScale);


                    }
            }

        }
        #endregion

        private static Vector2 MoveInCircle(GameTime gameTime, float speed)
        {
            // Only the Y component moves, oscillating between -1 and 1 with a period of 2π/speed
            // seconds.
            double t = gameTime.TotalGameTime.TotalSeconds * speed;
            float iX = 0;
            float iY = (float)Math.Cos(t);
            return new Vector2(iX, iY);

        }

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            // A new screen becomes the topmost one. Its content is loaded here only once the
            // manager has been initialized.
            screen.ControllingPlayer = controllingPlayer;
            screen.Mgr = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }


            screens.Add(screen);
        }

        /// <summary>
        /// Turns the gameplay component's drawing and updating on or off together.
        /// </summary>
        public void iSetGpsVisible(bool iVisible)
        {
            gps.Visible = iVisible;
            gps.Enabled = iVisible;
        }

        /// <summary>
        ///  Removes a screen from the screen manager. You should normally
        ///  use GameScreen.ExitScreen instead of calling this directly, so
        ///  the screen can gradually transition off rather than just being
        ///  instantly removed.
        /// </summary>

        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                // The removal from screensToUpdate keeps a screen removed during Update from being
                // updated later in the same frame.
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);

            // if there is a screen still in the manager, update TouchPanel
            // to respond to gestures that screen is interested in.
            if (screens.Count > 0)
            {
                // The new topmost screen's gestures take over the touch panel; if no screens are
                // left, the gestures stay as they were.
                TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
            }
        }
        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // Because this is a copy, iResetMenu can call ExitScreen on every entry while the real
            // list changes.
            return screens.ToArray();
        }

        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>

        public void FadeBackBufferToBlack(float alpha)
        {

            // Runs its own Begin and End, so it must be called outside another active Begin on
            // spriteBatch. An alpha of 0 is invisible and 1 is fully black.
            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, iAreaFull, Color.Black * alpha);
            spriteBatch.End();

           

        }
       // TEX3041


        public void iDrawFont3041(Vector2 iPos, String iText, iAlignStyle al)
        {
            // Defaults: scale 1, 1 px extra spacing, white, full opacity.
            iDrawFont3041(iPos, iText, al, 1);
        }
        public void iDrawFont3041(Vector2 iPos, String iText, iAlignStyle al, float fRate)
        {
           iDrawFont3041( iPos, iText, al,  fRate, 1, Color.White, 1);
        }
        public void iDrawFont3041(Vector2 iPos, String iText, iAlignStyle al, float fRate, int fIntW)
        {
            iDrawFont3041(iPos, iText, al, fRate, fIntW,Color.White,1);
        }
        /// <summary>
        /// Draws text with the bitmap font in the font3041 texture. Each character's index in
        /// mj3041 selects a 30x41 cell in rows of 31, so '5', at index 6, reads from (180,0). Null
        /// text draws nothing, and a caller's Begin is required.
        /// </summary>
        public void iDrawFont3041(Vector2 iPos, String iText, iAlignStyle al, float fRate, int fIntW ,Color c, float iAlpha)
        {
            if (iText == null) return;

            String iChar;
            Rectangle r = new Rectangle(0, 0, 30, 41);


            // Advance per character: with fRate 1 and fIntW 1, each step is 31 px.
            float iCharStep = (30 * fRate) + fIntW;

            if (al == iAlignStyle.Right)
            {
                iPos = iPos + new Vector2(-iCharStep * iText.Length, 0);
            }
            if (al == iAlignStyle.Center)
            {
                // Centring moves left by half the total advance and up by half a 30 px cell; for
                // "123" at scale 1 that is 46.5 left and 15 up.
                iPos = iPos + new Vector2(-iCharStep * iText.Length / 2.0f, -30 * fRate / 2.0f);
            }

            Rectangle rect = new Rectangle((int)iPos.X,(int)iPos.Y,(int)(30 * fRate), (int)(41 * fRate));
            for(int iLp =0;iLp < iText.Length;iLp++)
            {
                iChar = iText.Substring(iLp, 1);
                int iNo = mj3041.IndexOf(iChar);
        
                       int iDivMax = 31;
                        int iIndX = 0;
                        int iIndY = 0;

                        iIndX = iNo % iDivMax;
                        iIndY = iNo / iDivMax;

                        r.X = iIndX * 30;
                        r.Y = iIndY*41;

                        this.spriteBatch.Draw(gTex("font3041"), rect,r, c * iAlpha);
                        // Each step is truncated to int, so fractional steps at non-integer scales
                        // lose up to a pixel per character.
                        rect.X += (int)iCharStep;
            }
        }
        #endregion

        public Vector2 iMeasureString(string iText, SpriteFont font)
        {
            return font.MeasureString(iText);
        }

        /// <summary>
        ///  言語のインスタンスを生成する
        /// </summary>
        public void iLanguageInit()
        {
            // Must run before any text passes through CsLanguage.getLanguage; LoadContent calls it
            // after loading assets.
            CsLanguage.SetDictionary();
        }

        public void iRenderTex(RenderTarget2D rend, Rectangle dstRct, Texture2D iSrcTex, Rectangle srcRct)
        {
            // A null source clears the render target currently set on the device to transparent
            // and draws nothing.
            if (iSrcTex == null)
            {
                GraphicsDevice.Clear(Color.Transparent);
                return;

            }
            // A temporary batch with its own Begin and End, so this works while the shared
            // spriteBatch is not in use.
            using (SpriteBatch spriBat = new SpriteBatch(GraphicsDevice))
            {
                spriBat.Begin();
                spriBat.Draw(iSrcTex, dstRct, srcRct, Color.White);

                spriBat.End();
            }

        }

        public void iStop(string iName)
        {
            // Names are lower-cased to match iSound keys; unknown names are ignored.
            iName = iName.ToLower();

            if (iSound.ContainsKey(iName))
            {
                if (iSound[iName].seIns.State == SoundState.Playing)
                {
                    iSound[iName].seIns.Stop();
                }
            }
        }

        public bool IsSoundStop(string iName)
        {
            iName = iName.ToLower();

            if (iSound.ContainsKey(iName))
            {
                // Unknown names report as stopped, so a caller polling this value never waits on a
                // missing sound.
                return iSound[iName].seIns.State != SoundState.Playing;
            }
            return true;
        }
        public void iPlay(string iName)
        {
            iName = iName.ToLower();

            if (iSound.ContainsKey(iName))
            {
                // A sound already playing is stopped first, so the call restarts it from the
                // beginning. Its pitch stays at whatever iPlayPitch or iPlayPitchOnly last set.
                if (iSound[iName].seIns.State == SoundState.Playing)
                {
                    iSound[iName].seIns.Stop();
                }
                iSound[iName].seIns.Play();
            }
        }

        public void iPlayPitch(string iName,float pit)
        {
            iName = iName.ToLower();
            // Clamped to the SoundEffectInstance range of -1 to 1, one octave down or up.
            if (pit < -1.0f) pit = -1;
            if (pit > 1.0f) pit = 1;

            if (iSound.ContainsKey(iName))
            {
                iSound[iName].seIns.Pitch = pit;
                iSound[iName].seIns.Play();
            }
        }
        /// <summary>
        /// Sets the pitch for later plays, or for a looping sound already playing, without starting
        /// playback.
        /// </summary>
        public void iPlayPitchOnly(string iName, float pit)
        {
            iName = iName.ToLower();
            if (pit < -1.0f) pit = -1;
            if (pit > 1.0f) pit = 1;

            if (iSound.ContainsKey(iName))
            {
                iSound[iName].seIns.Pitch = pit;
            }
        }

        public void iSeVolume(string iName, float iVolume)
        {
            iName = iName.ToLower();
            if (iSound.ContainsKey(iName))
            {
                // Changing the volume also starts playback, so this is not just a silent setting
                // change.
                iSound[iName].seIns.Volume = iVolume;
                iSound[iName].seIns.Play();
            }
        }

        public void iVibrationSet(int players, float frame, float lft, float rgt)
        {
            // A vibration setting of 0 turns rumble off completely.
            if (gData.Vibration == 0.0f) return;
            if(this.input == null) return;

	float fVb = gData.Vibration;

	// -1 means the player whose controller was used last.
	if (players == -1) players = (int)this.input.lastPlayer;

	
    PlayerIndex gPlayer = (PlayerIndex)players;

	// Motor strengths are scaled by the setting: with Vibration 0.5, lft 1 becomes 0.5.
	this.input.AddVibration(gPlayer, (int)(frame), lft * fVb, rgt * fVb);
        }


        #region StateControl

        internal void iResetMenu(string strScreen)
        {
            // Every current screen is asked to exit, then the named screen is added on top; an
            // unknown name just leaves the screens exiting.
            foreach (GameScreen screen in GetScreens())
                screen.ExitScreen();

            switch (strScreen)
            {
                case "オープニング":
                    this.AddScreen(new OpeningScreen(), null);
                    break;

                case "メニュー":
                    this.AddScreen(new MainMenuScreen(""), null);
                    break;
                default:
                    break;
            }
      
        }

        /// <summary>
        /// Shows a confirm-exit popup; MnuExit_Selected reacts to the chosen button.
        /// </summary>
        internal void GameClosing(PlayerIndex e)
        {
            ExitMenuScreen gs = new ExitMenuScreen("ゲームを終了しますか?");
            gs.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExit_Selected);

            this.AddScreen(gs, e);
        }

        internal void MenuBacking(PlayerIndex e)
        {
            ExitMenuScreen gs = new ExitMenuScreen("メニューに戻りますか?");
            gs.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExitBack_Selected);
            this.AddScreen(gs, e);

        }

        internal void MenuPausing(PlayerIndex e)
        {
            ExitMenuScreen gs = new ExitMenuScreen("一時中断");
            gs.Selected += new EventHandler<PlayerIndexEventArgs>(MnuExitBack_Selected);
            this.AddScreen(gs, e);
        }

        private void MnuExitBack_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Branches on the button's displayed text, so these case labels must match the labels
            // ExitMenuScreen shows exactly.
            MenuButton mb = (MenuButton)sender;
            switch (mb.Text)
            {
                case "OK":
                    break;
                case "メニューへ戻る":
                    
                    this.iPlay("pia");
                    // Back to the menu: queue a save and reset to the main menu, then hide the
                    // gameplay component.
                    CloseCheck();
                    iSetGpsVisible(false);
                    break;
                case "取り消し":
                case "いいえ":
                    this.iPlay("pib");
                    BackMenu();
                    break;
                default:
                    break;
            }
        }

        private void MnuExit_Selected(object sender, PlayerIndexEventArgs e)
        {
            MenuButton mb = (MenuButton)sender;
            switch (mb.Text)
            {
                case "ゲームを終了":
                    this.iPlay("pia");
                    // Confirming the exit adds the logo screen with the "ED" argument on top of
                    // the current screens.
                    this.AddScreen(new ScrLogo(1f, 0.5f, 1.2f, "ED"), null);
                    break;
                case "取り消し":
                    this.iPlay("pib");
                    break;
                default:
                    break;
            }
        }
        #endregion
        public void CloseCheck()
        {
            this.iNowMode = iMode.i99WaitClose;
            blnCloseFlg = false;

            // The save request is dropped when another storage request is running, when in trial
            // mode, or when saving is turned off.
            iBeginShowselector("保存");
            iResetMenu("メニュー");
        }

        /// <summary>
        /// Resumes play: the mode goes back to game init and the gameplay component is shown and
        /// enabled again.
        /// </summary>
        public void BackMenu()
        {
            this.iNowMode = iMode.i10GameInit;
            this.gps.Enabled = true;
            this.iSetGpsVisible(true);
        }


        /// <summary>
        ///  ボタンを押した時の操作
        /// </summary>
        /// <param name="playerindex"></param>
        public void iBuyGame(PlayerIndex playerindex)
        {
            // Outside trial mode nothing happens. In trial mode the marketplace opens only if the
            // controller that pressed belongs to a gamer signed in to Live; otherwise a message in
            // the current language says which account to use.
            try
            {
                if (Guide.IsTrialMode)
                {
                    bool found = false;

                    foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                    {
                        if (gamer.IsSignedInToLive && playerindex == gamer.PlayerIndex)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {

                        Guide.ShowMarketplace(playerindex);

                    }
                    else
                    {
                        if (CsLanguage.iLanguage == (int)iLang.JAP)
                        {
                            string Caption = "アカウントを確認してください。";
                            string[] Messages = new string[] { "購入可能なアカウントのコントローラで選択して下さい。" };
                            string[] buttons = new string[] { "OK" };

                            Guide.BeginShowMessageBox(Caption, Messages[0], buttons, 0, MessageBoxIcon.None, null, null);
                        }
                        else
                        {
                            string Caption = "Please confirm it.";
                            string[] Messages = new string[] { "Please choose it with a commercially-available controller." };
                            string[] buttons = new string[] { "OK" };

                            Guide.BeginShowMessageBox(Caption, Messages[0], buttons, 0, MessageBoxIcon.None, null, null);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #region SaveLoad

        /// <summary>
        /// ロードコール
        /// </summary>
        /// <param name="result"></param>
        public void CallbackLoadGameData(IAsyncResult result)
        {
            // Runs as the device selector's callback with a result, or directly with null when
            // iFileLoops already has a connected device. It blocks until the container opens, then
            // deserializes the save or falls back to defaults. It ends by setting iRequest to
            // iLoadComplete or iLoadCancel for iFileLoops to handle.
            try
            {
                if (result != null)
                {
                    m_StorageDv = StorageDevice.EndShowSelector(result);
                }

                if (m_StorageDv == null)
                {
                    CsLanguage.iLoadTest = CsLanguage.iLoadStatus.iCancel;

                    iRequest = eRequest.iLoadCancel;
                    return;
                }

                if (m_StorageDv != null && m_StorageDv.IsConnected)
                {
                    IAsyncResult containerResult = m_StorageDv.BeginOpenContainer(iSaveFilePath, null, null);
                    // This blocks the calling thread until the container is open.
                    containerResult.AsyncWaitHandle.WaitOne();

                    StorageContainer container = m_StorageDv.EndOpenContainer(containerResult);
                    containerResult.AsyncWaitHandle.Close();

                    bool gameDataLoaded = false;
                    GameSaveData gs = null;


                    bool fileExists = container.FileExists(iSaveFileName);
                    if (fileExists)
                    {
                        // Read save file.
                        XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
                        {
                            Stream s = container.OpenFile(iSaveFileName, FileMode.Open);
                            try
                            {
                                gs = (GameSaveData)serializer.Deserialize(s);
                                gameDataLoaded = true;
                            }
                            catch
                            {
                                gameDataLoaded = false;
                            }
                            s.Close();
                            s.Dispose();
                        }
                    }

                    // gData is replaced only by a fully deserialized object; a missing or
                    // unreadable file leaves default data in memory.
                    if (gameDataLoaded && gs != null)
                    {
                        gData = gs;
                    }
                    else
                    {
                        gData = new GameSaveData();
                        // A file that exists but cannot be read is kept as it is.
                        if (!fileExists)
                        {
                            Stream stream = container.CreateFile(iSaveFileName);
                            XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
                            serializer.Serialize(stream, gData);
                            stream.Close();
                            stream.Dispose();
                        }
                    }

                    container.Dispose();
                    iRequest = eRequest.iLoadComplete;
                }
                else
                {
                    iRequest = eRequest.iLoadCancel;
                }
                // The saved language is applied even when the device was not connected, using
                // whatever gData already holds.
                CsLanguage.iLanguage = gData.iLanguage;


            }
            catch (System.InvalidOperationException)
            {
                iRequest = eRequest.iLoadCancel;
            }
        }

        /// <summary>
        /// Saves the game data from a previously selected storage device.
        /// </summary>
        public void CallbackSaveGameData(IAsyncResult result)
        {
            // Same entry paths as loading. CreateFile replaces any existing save with the whole
            // current gData, then iRequest reports completion or cancel; any exception counts as a
            // cancel.
            try
            {
                if (result != null)
                {
                    m_StorageDv = StorageDevice.EndShowSelector(result);
                }

                if (m_StorageDv == null)
                {
                    iRequest = eRequest.iSaveCancel;
                    return;
                }

                if (m_StorageDv.IsConnected)
                {
                    System.IAsyncResult asyncResult = m_StorageDv.BeginOpenContainer(this.iSaveFilePath, null, null);
                    asyncResult.AsyncWaitHandle.WaitOne();

                    using (StorageContainer container = m_StorageDv.EndOpenContainer(asyncResult))
                    {
                        asyncResult.AsyncWaitHandle.Close();

                        XmlSerializer serializer = new XmlSerializer(typeof(GameSaveData));
                        string filename = iSaveFileName;
                        using (Stream stream = container.CreateFile(filename))
                        {
                            serializer.Serialize(stream, this.gData);
                        }
                    }
                    iRequest = eRequest.iSaveComplete;
                }
                else
                {
                    iRequest = eRequest.iSaveCancel;
                }
            }
            catch
            {
                iRequest = eRequest.iSaveCancel;
            }

    
        }

        /// <summary>
        /// Resets gData to defaults and overwrites the save file. A null device, a disconnected
        /// device or an error reports a cancel.
        /// </summary>
        public void CallbackDeleteData(IAsyncResult result)
        {
            // A successful reset reports iDeleteComplete and returns early. A disconnected device,
            // or an exception caught below, falls through to the cancel at the end.
            try
            {
                if (result != null)
                {
                    m_StorageDv = StorageDevice.EndShowSelector(result);
                }

                if (m_StorageDv != null)
                {
                    if (m_StorageDv.IsConnected)
                    {
                        System.IAsyncResult asyncResult = m_StorageDv.BeginOpenContainer(this.iSaveFilePath, null, null);
                        asyncResult.AsyncWaitHandle.WaitOne();

                        using (StorageContainer container = m_StorageDv.EndOpenContainer(asyncResult))
                        {
                            asyncResult.AsyncWaitHandle.Close();

                            this.gData = new GameSaveData();

                            using (Stream gfStream = container.CreateFile(iSaveFileName))
                            {
                                XmlSerializer xmlgfSaver = new XmlSerializer(typeof(GameSaveData));
                                xmlgfSaver.Serialize(gfStream, this.gData);
                            }
                        }
                        iRequest = eRequest.iDeleteComplete;
                        return;
                    }
                }
                else
                {
                    iRequest = eRequest.iDeleteCancel;
                    return;
                }
            }
            catch
            {
            }

            iRequest = eRequest.iDeleteCancel;
        }


        public enum eFlug
        {
            None,
            Try,
            Finish,
        }

        /// <summary>
        /// Advances the storage request once per frame and does nothing while a Guide overlay is
        /// visible. Load, Save and Delete reuse a connected device or open the selector, and move
        /// to their *Begin state so they are not started twice. The callbacks set Complete or
        /// Cancel, a Cancel shows a retry box, and its answer either retries or returns to the
        /// opening screen.
        /// </summary>
        public void iFileLoops()
        {

            if (Guide.IsVisible) return;
            switch (this.iRequest)
            {
                case eRequest.iLoadMae:
                    {
                        // Waits until paused-adjusted time passes iLoadMaeNext before starting the
                        // actual load.
                        if (TTM_Total() > this.iLoadMaeNext)
                        {
                            this.iRequest = eRequest.iLoad;
                        }
                    }
                    break;
                case eRequest.iLoad:
                    {
                        // A device that is still connected is reused directly, without showing the
                        // selector again.
                        if (m_StorageDv != null && m_StorageDv.IsConnected)
                        {
                            iRequest = eRequest.iLoadBegin;
                            CallbackLoadGameData(null);
                        }
                        // This is needed to prevent Load/Save from being crazy spammed if a Guide is displayed.
                        else
                        {
                            if (Guide.IsVisible)
                                return;
                            
                            iRequest = eRequest.iLoadBegin;
                            StorageDevice.BeginShowSelector(new AsyncCallback(CallbackLoadGameData), null);
                        }

                         return;
                    }
                case eRequest.iSave:
                    {
                        if (m_StorageDv != null && m_StorageDv.IsConnected)
                        {
                            iRequest = eRequest.iSaveBegin;
                            CallbackSaveGameData(null);
                        }
                        else
                        {
                            iRequest = eRequest.iSaveBegin;
                            StorageDevice.BeginShowSelector(new AsyncCallback(CallbackSaveGameData), null);
                        }

                        return;
                    }
                case eRequest.iDelete:
                    {
                        if (m_StorageDv != null && m_StorageDv.IsConnected)
                        {
                            iRequest = eRequest.iDeleteBegin;
                            CallbackDeleteData(null);
                        }
                        else
                        {
                            iRequest = eRequest.iDeleteBegin;
                            StorageDevice.BeginShowSelector(new AsyncCallback(CallbackDeleteData), null);
                        }

                        return;
                    }
                case eRequest.iLoadCancel:
                    {
                        this.iRequest = eRequest.iLoadCancelMsg;
                        this.messageBoxResult = null;
                        ShowSelector("Load");

                        return;
                    }
                //上記がキャンセルされたときの表示

                case eRequest.iLoadCancelMsg:
                    {
                        // The box is still open; stay in this state until CallbackShowMessageBox
                        // sets a value.
                        if (this.messageBoxResult == null) return;
                        if (this.messageBoxResult.Value == 0)
                        {
                            iRequest = eRequest.iLoad;
                        }
                        else
                        {
                            // The second button, "Back to Title", goes through iDeleteComplete,
                            // which forgets the device and resets to the opening screen.
                            this.iRequest = eRequest.iDeleteComplete;
                        }

                        return;
                    }
                case eRequest.iSaveCancel:
                    {
                        this.iRequest = eRequest.iSaveCancelMsg;
                        this.messageBoxResult = null;
                        ShowSelector("Save");
                        return;
                    }
                case eRequest.iSaveCancelMsg:
                    {
                        if (this.messageBoxResult == null) return;
                        if (this.messageBoxResult.Value == 0)
                        {
                            iRequest = eRequest.iSave;
                        }
                        else
                        {
                            this.iRequest = eRequest.iDeleteComplete;
                        }
                        return;
                    }

                case eRequest.iDeleteCancel:
                    {
                        if (CsLanguage.iLanguage == (int)iLang.JAP)
                        {
                            string Caption = "操作をキャンセルしました。";
                            string Message = "データの削除は行いませんでした。" + System.Environment.NewLine + "メニュー画面に戻ります。";
                            string[] buttons = new string[] { "OK" };

                            // No callback is passed, and the request goes idle straight away
                            // without waiting for the user to close the box.
                            Guide.BeginShowMessageBox(Caption, Message, buttons, 0, MessageBoxIcon.None, null, null);
                        }
                        else
                        {
                            string Caption = "The operation was canceled";
                            string Message = "Did not delete the data." + System.Environment.NewLine + " Back to Menu";
                            string[] buttons = new string[] { "OK" };

                            Guide.BeginShowMessageBox(Caption, Message, buttons, 0, MessageBoxIcon.None, null, null);
                        }
                        iRequest = eRequest.iNone;
                        return;
                    }
                case eRequest.iDeleteComplete:
                    {
                        // Forgetting the device makes the next request show the selector again.
                        m_StorageDv = null;
                        iOpeningFlug = eFlug.None;
                        iRequest = eRequest.iNone;
                        iResetMenu( "オープニング");
                        return;
                    }

                case eRequest.iLoadComplete:
                    {
                        this.iRequest = eRequest.iNone;
                        // A successful load turns saving back on, so iBeginShowselector accepts
                        // save and delete requests again.
                        iSaveUse = true;
                        return;
                    }
                case eRequest.iSaveComplete:
                    {
                        iOpeningFlug = eFlug.None;
                         this.iRequest = eRequest.iNone;
                        return;
                    }

            }
        }


        #region MessageBox

      

        /// <summary>
        /// For Load and Save, the text asks the user to pick a device and offers the btnSvDvSel
        /// buttons; the caption, text and buttons follow the current language. The answer comes
        /// back through CallbackShowMessageBox.
        /// </summary>
        private IAsyncResult ShowSelector(String status)
        {
            String j = "";
            String e = "";
            string[] btnJ = new String[0];
            string[] btnE = new String[0];

            switch (status)
            {
                case "Load":
                case "Save":
                    j = "ゲームを続けるには機器を選択してください。";
                    e = "Select the device.";
                    btnJ = btnSvDvSel_J;
                    btnE = btnSvDvSel_E;

                    break;
                case "Delete":
                default:
                    break;
            }

            string Caption = "保存機器が選ばれませんでした。";
            string text = j;
            string[] buttons = btnJ;

            if (CsLanguage.iLanguage == (int)iLang.JAP)
            {
                Caption = "保存機器が選ばれませんでした。";
                text = j;
                buttons = btnJ;
            }
            else
            {
                Caption = "The device was not selected";
                text = e;
                buttons = btnE;
            }

            return Guide.BeginShowMessageBox(Caption, text, buttons, 0, MessageBoxIcon.None, new AsyncCallback(CallbackShowMessageBox), null);

        }
        #endregion

        /// <summary>
        /// Queues a storage request for iFileLoops and returns whether it was queued. It refuses
        /// when another request is active or in trial mode. Save, settings-only save and delete
        /// also need iSaveUse. SaveVolOnly records whether only settings were asked for.
        /// </summary>
        public bool iBeginShowselector(string iOpt)
        {
            bool iRslt = false;
            if (this.iRequest != eRequest.iNone) return false;
            
            // 体験版は選択ダイアログは起動しません。
            if (Guide.IsTrialMode) return false;

            try
            {

                switch (iOpt)
                {
                    case "保存":
                        this.SaveVolOnly = false;
                        if (!iSaveUse) return false;
                        this.iRequest = eRequest.iSave;
                        break;
                    case "設定のみ保存":
                        if (!iSaveUse) return false;
                        this.SaveVolOnly = true;
                        this.iRequest = eRequest.iSave;
                        break;
                    case "読込":
                        this.iRequest = eRequest.iLoad;
                        break;
                    case "削除":
                        if (!iSaveUse) return false;
                        this.iRequest = eRequest.iDelete;
                        break;
                }
                iRslt = true;
            }
            catch
            {

            }

            return iRslt;
        }
        #endregion
    }


}
