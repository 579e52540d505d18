/*
 * Runs one round of a timing game as an XNA drawable component, keeping nearly all round state
 * (mode, sprites, sounds, score, input) on the shared ScreenManager in Mgr. Update advances a
 * state machine keyed by Mgr.iNowMode. iHums is launched, jumped and spun into iShipStart. The
 * iShipM frames are then thrust upward by repeated presses, dropped onto iRobo and finally lowered
 * toward iArea, each landing scored by distance. After the switch, Update moves every sprite,
 * keeps all ship frames glued to frame 0, checks collisions and calls HandleInput for pause and a
 * bonus button. Draw layers background strips around iRobo and shows HUD, grade and prompts from
 * the same manager state.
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

using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;


namespace selnero
{
    /// <summary>
    /// Keeps almost no state of its own: mode, sprites, score and input all live on the
    /// ScreenManager passed in, so anything else sharing that manager sees the same round.
    /// </summary>
    public class GameplayScreen : DrawableGameComponent
    {
        /// <summary>
        /// Landing score from the i18DownFaceNow step (0 to 10). It is kept across frames because
        /// i20RoboDw later turns it into the fall acceleration.
        /// </summary>
        int sAdd;
        System.Random random = new Random();
        public ScreenManager Mgr;

        /// <summary>
        /// TTM_Total time after which i80GameEnd may launch the next fireworks burst. It starts at
        /// 0, so the first burst fires on the first end-screen update, and it is not reset when a
        /// new round starts.
        /// </summary>
        public double NextFireWork;

        public int nxtWait = 500;
        /// <summary>
        /// Only stores the manager; the sprites are created in LoadContent and configured in the
        /// i10GameInit step.
        /// </summary>
        public GameplayScreen(GameStateManagementGame game, ScreenManager mgr)
            : base(game)
        {
            Mgr = mgr;
        }

        protected override void LoadContent()
        {
            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            Mgr.Game.ResetElapsedTime();

            // Fills the manager's preallocated iShipM array with fresh Charas objects. Their Init
            // calls happen later in i10GameInit, so every round reuses these same instances.
            for (int i = 0; i < Mgr.iShipM.Length; i++)
            {

                Mgr.iShipM[i] = new Charas();
            }
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        //ゲーム管理
        public override void Update(GameTime gameTime)
        {

            // While paused nothing advances, not even the sprite updates below the switch, so
            // positions freeze where they were.
            if (Mgr.isPause) { return; }

            // iAddNow is cleared at the start of every unpaused update.
            Mgr.iAddNow = 0;

            PlayerIndex player;

            // Each case handles one step and usually just sets the next mode. The Init cases last
            // a single update, so their one-off sounds and velocity changes fire once.
            switch (Mgr.iNowMode)
            {
                #region ゲーム初期化

                case iMode.i10GameInit:
                    Mgr.iNowMode = iMode.i11HitKey;
                    // -1 selects no ship frame, so the visibility loop after the switch hides
                    // every iShipM entry until the ship is boarded.
                    Mgr.iNowIndex = -1;
                    // Random.Next's upper bound is exclusive, so Next(0, 1) always yields 0 and
                    // Next(0, 3) yields 0, 1 or 2. Only picture 1 in slot 2 leads to the slot 3
                    // pick and the one-in-ten IsRareDraw roll.
                    Mgr.iMapPicIndex[0] = Mgr.iRnd.Next(0, 1);
                    Mgr.iMapPicIndex[1] = Mgr.iRnd.Next(0, 1);
                    Mgr.iMapPicIndex[2] = Mgr.iRnd.Next(0, 3);
                    Mgr.IsRareDraw = false;
                    if (Mgr.iMapPicIndex[2] == 1)
                    {
                        Mgr.iMapPicIndex[3] = Mgr.iRnd.Next(0, 1);
                        if (Mgr.iRnd.Next(0, 10) == 0) { Mgr.IsRareDraw = true; }
                    }

                    Mgr.iHums.Init("hums", Mgr, new Rectangle(0, 0, 80, 80), 1f, new Vector2(1000f, 630), iAlign.Bottom);
                    Mgr.iShipStart.Init("ship", Mgr, new Rectangle(0, 0, 128, 128), 1f, new Vector2(200f, 630), iAlign.Bottom);

                    Rectangle shipRect = new Rectangle();
                    for (int i = 0; i < Mgr.iShipM.Length; i++)
                    {
                        shipRect = new Rectangle(0, 0, 128, 128);
                        // Each frame loads its own image, named ship00, ship01 and so on from its
                        // index, but all start at the same point as iShipStart.
                        Mgr.iShipM[i].Init("ship" + i.ToString("00"), Mgr, shipRect, 1f, new Vector2(200f, 630), iAlign.Bottom);
                        Mgr.iShipM[i].InitColision();
                        Mgr.iShipM[i].Visible = false;

                        Mgr.iShipM[i].IsFaceHitOK = false;

                    }

                    Mgr.iRobo.Init("robo", Mgr, new Rectangle(0, 0, 196, 480), 1f, new Vector2(Mgr.VectorCenter.X, 600), iAlign.Bottom);
                    Mgr.iRobo.InitColision();
                    Mgr.iArea.Init("area", Mgr, new Rectangle(0, 0, 256, 128), 1f, new Vector2(Mgr.VectorCenter.X, 600), iAlign.Center);

                    // Only the current score is reset here; PlayCount is counted up in i11HitKey
                    // when the round actually starts.
                    Mgr.gData.iScoreNow = 0;
                    Mgr.iStop("engineloop");



                    break;

                case iMode.i11HitKey:
                    // Waits for menu select; PlayCount rises once per started round and is what
                    // the HUD shows.
                    if (Mgr.input.IsMenuSelect(null, out player))
                    {
                        Mgr.iNowMode = iMode.i12CountDown1;
                        Mgr.iSetWaitNextMode(500, iMode.i12CountDown1);
                        Mgr.gData.PlayCount += 1;
                    }
                    break;

                #endregion

                #region カウント

                // The three countdown steps each play one sound and set a pose, then pass the next
                // step to iSetWaitNextMode with a 500 delay. The iWait case near the end picks up
                // a stored next mode once TTM_Total passes iNxtTimer.
                case iMode.i12CountDown1:
                    Mgr.iPlay("03");
                    Mgr.iHums.SetAni(false, 200, -5, -6);
                    Mgr.iSetWaitNextMode(500, iMode.i12CountDown2);
                    break;
                case iMode.i12CountDown2:
                    Mgr.iPlay("02");
                    Mgr.iHums.SetAni(false, 200, -7);
                    Mgr.iSetWaitNextMode(500, iMode.i12CountDown3);
                    break;
                case iMode.i12CountDown3:
                    Mgr.iHums.SetAni(false, 200, -8);

                    Mgr.iPlay("01"); 
                    Mgr.iSetWaitNextMode(500, iMode.i13RunInit);
                    break;
                #endregion

                #region 走る

                case iMode.i13RunInit:
                    // Starts the looping engine sound and gives iHums a steady leftward drift of 4
                    // per update. The miss test in i13Run ends the round if that drift carries it
                    // past the safe area's left edge.
                    Mgr.iPlay("engineloop");
                    Mgr.iPlay("tou"); 
                    Mgr.iPlay("run");
                    Mgr.iHums.SetAni(true, 180, -57, -58, -59, -60); 
                    Mgr.iHums.iAdd = new Vector2(-4, 0);
                    Mgr.iNowMode = iMode.i13Run;

                    break;

                case iMode.i13Run:
                    if (Mgr.input.IsMenuSelect(null, out player))
                    {
                        Mgr.iPlay("tou"); 
                        Mgr.iNowMode = iMode.i14Jump;
                        Mgr.iHums.SetAni(false, -9, -10);
                        Mgr.iHums.iAdd = new Vector2(-4, -4);
                    }


                    // The same miss test appears in i14Jump and i15Rote: sinking below the
                    // starting Y or leaving the safe area on the left sends the round to
                    // i50HumanMiss.
                    if (Mgr.iHums.iDst.Bottom > Mgr.iHums.iPosInit.Y
                        || Mgr.iHums.iDst.Left < Mgr.iSafeArea.Left)
                    {
                        Mgr.iNowMode = iMode.i50HumanMiss;
                    }

                    // isLast is cleared after use, so the short vibration fires once each time the
                    // flag is raised, not every update.
                    if (Mgr.iHums.isLast)
                    {
                        Mgr.iVibrationSet(-1, 50, 0.8f, 0.8f);
                        Mgr.iHums.isLast = false;
                    }
                    break;

                #endregion


                #region ジャンプ

                case iMode.i14Jump:
                    if (Mgr.input.IsMenuSelect(null, out player))
                    {
                        Mgr.iPlay("ha");
                        Mgr.iHums.SetAni(false, -11, -12, -13, -14, -15, -16, -17, -18, -10);
                        Mgr.iNowMode = iMode.i15Rote;
                        Mgr.gData.iScoreNow += 1;
                        Mgr.iVibrationSet(-1, 150, 0.8f, 0.8f);
                    }





                    if (Mgr.iHums.iDst.Bottom > Mgr.iHums.iPosInit.Y
                        || Mgr.iHums.iDst.Left < Mgr.iSafeArea.Left)
                    {
                        Mgr.iNowMode = iMode.i50HumanMiss;
                    }


                    break;

                case iMode.i15Rote:
                    if (Mgr.iHums.iDst.Bottom > Mgr.iHums.iPosInit.Y
                        || Mgr.iHums.iDst.Left < Mgr.iSafeArea.Left)
                    {
                        Mgr.iNowMode = iMode.i50HumanMiss;
                        // The break skips the spin-end handling below, so a miss cannot be
                        // overwritten by a return to i14Jump or by boarding.
                        break;
                    }
                    if (Mgr.iHums.isLast)
                    {
                        Mgr.iNowMode = iMode.i14Jump;
                        // When a spin ends, control returns to i14Jump with upward speed zeroed
                        // and then 2 added downward. A Y velocity of -4 becomes 2 and one of 3
                        // becomes 5, so each later spin starts falling faster.
                        if (Mgr.iHums.iAdd.Y < 0) { Mgr.iHums.iAdd.Y = 0; }
                        Mgr.iHums.iAdd += new Vector2(0, 2);

                        // Boarding happens only at the end of a spin, and only if the iHums centre
                        // lies inside iShipStart's rectangle.
                        if (Mgr.iShipStart.iDst.Contains(Mgr.iHums.iCenter))
                        {
                            Mgr.iHums.Visible = false;
                            Mgr.iNowMode = iMode.i16SpaceInInit;
                        }
                    }
                    break;
                #endregion


                #region 着地

                case iMode.i16SpaceInInit:
                    Mgr.iPlay("windclose");
                    Mgr.iNowMode = iMode.i16SpaceIn;
                    Mgr.iShipStart.SetAni(false, 100, 0, 1, 2, 3, 4);
                    break;
                case iMode.i16SpaceIn:
                    // Once the five-frame iShipStart animation finishes, setting iNowIndex to 0
                    // makes ship frame 0 visible through the loop after the switch.
                    if (Mgr.iShipStart.isLast)
                    {
                        Mgr.iVibrationSet(-1, 200, 0.8f, 0.8f);
                        Mgr.iPlay("gachan");
                        Mgr.iNowMode = iMode.i17JetInit;
                        Mgr.iPlay("engine");
                        Mgr.iShipStart.Visible = false;
                        Mgr.iNowIndex = 0; 
                    }

                    break;


                #endregion

                #region ジェットパック

                case iMode.i17JetInit:

                    // Gives frame 0 a slow upward drift. Later steps only touch iShipM[0] because
                    // every other frame copies its position and velocity each update.
                    Mgr.iShipM[0].iAdd = new Vector2(0, -0.3f);
                    Mgr.iSetWaitNextMode(500, iMode.i17JetNow);

                    Mgr.iVibrationSet(-1, 500, 0.4f, 0.4f);
                    break;
                case iMode.i17JetNow:
                    // Velocity grows every update by a small rightward and upward amount, a little
                    // more rightward before the first press. The ship keeps speeding up until a
                    // press, a hit or an edge ends this step.
                    Vector2 jAdd = new Vector2(0.01f, -0.01f);
                    if (Mgr.iNowIndex == 0) { jAdd = new Vector2(0.015f, -0.01f); }
                    Mgr.iShipM[0].iAdd += jAdd;


                    if (Mgr.iNowIndex >= 0)
                    {
                        // Flying more than 500 above the top or past the safe area's right edge
                        // ends the flight through i30Hantei, without the i80GameEndInit sounds.
                        if (Mgr.iShipM[0].iDst.Top < -500
                            || Mgr.iShipM[0].iDst.Right > Mgr.iSafeArea.Right)
                        {
                            Mgr.iNowMode = iMode.i30Hantei;
                            break;
                        }
                        if (Mgr.input.IsMenuSelect(null, out player))
                        {
                            Mgr.iVibrationSet(-1, 150, 0.4f, 0.8f);
                            Mgr.iNowIndex++;
                            Mgr.iShipM[0].iAdd += new Vector2(0.2f, -1f);
                            // Integer division happens before the multiply, so the pitch goes 0,
                            // 0.4, 0.4, 0.8 for indices 1 to 4.
                            Mgr.iPlayPitchOnly("engineloop", Mgr.iNowIndex / 2 * 0.4f);


                            // The fourth press reaches frame 4 and starts the descent. Because the
                            // press branch was taken, the collision test below is skipped that
                            // update.
                            if (Mgr.iNowIndex == 4)
                            {
                                Mgr.iPlay("face"); Mgr.iStop("engineloop");
                                Mgr.iNowMode = iMode.i18DownFaceInit;
                            }
                        }
                        else if (Mgr.iRobo.isHit(Mgr.iShipM[Mgr.iNowIndex])
                            || Mgr.iShipM[0].iPos.Y < -999
                            || Mgr.iShipM[0].iPos.X > Mgr.iSafeArea.Right)
                        {
                            // Without a press, touching iRobo with the current frame, or drifting
                            // past Y -999 or the right edge, marks that frame with iRedZone and
                            // fails the flight.
                            Mgr.iShipM[Mgr.iNowIndex].iRedZone = 1;
                            Mgr.iPlay("bomb");

                            Mgr.iVibrationSet(-1, 500, 0.8f, 0.8f);

                            Mgr.iNowMode = iMode.i17JetMissInit;
                        }
                    }
                    break;

                case iMode.i17JetMissInit:

                    // These two steps only pass through, reaching i80GameEndInit two updates after
                    // the failure.
                    Mgr.iNowMode = iMode.i17JetMiss;

                    break;
                case iMode.i17JetMiss:
                    Mgr.iNowMode = iMode.i80GameEndInit;
                    break;

                #endregion

                #region ロボ下に降りる

                case iMode.i18DownFaceInit:
                    Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                    Mgr.iShipM[0].SetAni(false, 0, 0);
                    Mgr.iNowMode = iMode.i18DownFaceNow;

                    break;
                case iMode.i18DownFaceNow:
                    // Frame 0 accelerates downward by 0.1 per update until iRobo touches frame 4,
                    // the frame visible at this point.
                    Mgr.iShipM[0].iAdd += new Vector2(0, 0.1f);

                    if (Mgr.iRobo.isHit(Mgr.iShipM[4]))
                    {
                        Mgr.iPlay("connect");
                        Mgr.iShipM[0].iAdd = new Vector2(0, 0);

                        // Scores horizontal distance from x = 640. X 640 gives kyori 0 and sAdd 10
                        // with the extra sound, and X 646 gives kyori 6 and sAdd 7. From 19 away,
                        // (20-19)/2 truncates to 0 and the landing counts as missed.
                        int kyori = Math.Abs(640 - (int)Mgr.iShipM[0].iPos.X);
                        sAdd = (20 - kyori) / 2;
                        if (sAdd < 0) { sAdd = 0; }
                        if (sAdd == 10) { Mgr.iPlay("t9kakin"); }


                        Mgr.gData.iScoreNow += sAdd;

                        // Any positive landing moves on to iRobo. A zero landing marks the current
                        // frame in iRedZone and ends through i30Hantei.
                        if (sAdd > 0)
                        {
                            Mgr.iVibrationSet(-1, 200, 0.9f, 0.8f);
                            Mgr.iNowMode = iMode.i19RoboInit;
                        }
                        else
                        {
                            Mgr.iShipM[Mgr.iNowIndex].iRedZone = 1;
                            Mgr.iNowMode = iMode.i30Hantei;
                            Mgr.iPlay("overs");
                        }

                    }


                    break;

                case iMode.i18DownFaceMissInit:
                    Mgr.iPlay("hyuu");
                    Mgr.iNowMode = iMode.i18DownFaceMiss;

                    break;
                case iMode.i18DownFaceMiss:
                    // In these two steps frame 0 only falls faster, by 1 per update; the ground
                    // check after the switch is what ends the round.
                    Mgr.iShipM[0].iAdd += new Vector2(0, 1f);

                    break;


                #endregion


                #region ロボ上に挙がる

                case iMode.i19RoboInit:
                    Mgr.iNowMode = iMode.i19RoboNow;
                    Mgr.iPlay("air");

                    break;
                case iMode.i19RoboNow:

                    // Bobs iRobo and frame 0 together between Y 10 and 80. The sign test on iAdd.Y
                    // makes each turn happen once, and zero velocity counts as moving down, so a
                    // resting iRobo with Y above 80 starts rising.
                    if (Mgr.iRobo.iDst.Y < 10
                         && Mgr.iRobo.iAdd.Y < 0)
                    {
                        Mgr.iRobo.iAdd = new Vector2(0, 1);
                        Mgr.iShipM[0].iAdd = new Vector2(0, 1);
                    }
                    else if (Mgr.iRobo.iDst.Y > 80
                         && Mgr.iRobo.iAdd.Y >= 0)
                    {
                        Mgr.iRobo.iAdd = new Vector2(0, -1);
                        Mgr.iShipM[0].iAdd = new Vector2(0, -1);
                    }



                    // A press at any point of the bob starts the lift.
                    if (Mgr.input.IsMenuSelect(null, out player))
                    {
                        Mgr.iNowMode = iMode.i20RoboUpInit;

                    }
                    break;

                #endregion
                #region ロボ上に挙がる

                case iMode.i20RoboUpInit:
                    Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                    Mgr.iRobo.iAdd = new Vector2(0, 0);

                    Mgr.iNowMode = iMode.i20RoboUp;

                    Mgr.iPlay("air");
                    Mgr.iPlay("engine");

                    break;
                case iMode.i20RoboUp:

                    // Both accelerate upward by 1 per update until iRobo's bottom is more than 168
                    // above the top of the screen, then hold there while the wait runs.
                    Mgr.iShipM[0].iAdd += new Vector2(0, -1f);
                    Mgr.iRobo.iAdd += new Vector2(0, -1f);

                    if (Mgr.iRobo.iDst.Bottom < -168)
                    {
                        Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                        Mgr.iRobo.iAdd = new Vector2(0, 0);

                        Mgr.iPlay("groov");

                        Mgr.iSetWaitNextMode(1300, iMode.i20RoboDwInit);


                    }

                    break;
                case iMode.i20RoboDwInit:

                    // Waits until the groov sound has stopped, however long after the 1300 wait
                    // that is, before the drop starts.
                    if (Mgr.IsSoundStop("groov"))
                    {

                        Mgr.iPlay("hyuu");

                        Mgr.iNowMode = iMode.i20RoboDw;
                    }
                    break;
                case iMode.i20RoboDw:

                    // The better the earlier landing, the gentler the drop. sAdd 10 adds 0.1 per
                    // update and sAdd 1 adds 1.0; sAdd is always positive on this path.
                    float dAdd = (11 - sAdd) * 0.1f;
                    Mgr.iShipM[0].iAdd += new Vector2(0, dAdd);
                    Mgr.iRobo.iAdd += new Vector2(0, dAdd);

                    if (Mgr.input.IsMenuSelect(null, out player))
                    {
                        Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                        Mgr.iRobo.iAdd = new Vector2(0, 0);
                        Mgr.iNowMode = iMode.i30Hantei;

                        // Scores vertical distance between iArea and iRobo. Equal Y gives kAdd 10,
                        // 12 apart gives 7, and 37 or more gives 0 because (40-37)/4 truncates.
                        int kyori = Math.Abs((int)Mgr.iArea.iPos.Y - (int)Mgr.iRobo.iPos.Y);
                        int kAdd = (40 - kyori) / 4;
                        if (kAdd < 0) { kAdd = 0; }
                        if (kAdd > 0)
                        {
                            Mgr.iPlay("cong");
                            Mgr.iPlay("air");
                            if (kAdd == 10) { Mgr.iPlay("t9kakin"); }
                        }

                        Mgr.gData.iScoreNow += kAdd;

                        // A zero result replaces the i30Hantei just set with the game-over path.
                        if (kAdd == 0)
                        {
                            Mgr.iNowMode = iMode.i80GameEndInit;
                        }

                    }

                    // Falling past 640 ends the round. This check runs after the press handling,
                    // so it can override that mode in the same update.
                    if (Mgr.iRobo.iDst.Bottom > 640)
                    {
                        Mgr.iNowMode = iMode.i80GameEndInit;
                    }

                    break;

                #endregion


                #region 判定
                case iMode.i30Hantei:
                    Mgr.iVibrationSet(-1, 200, 0.4f, 0.4f);

                    Mgr.iStop("engineloop");


                    Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                    Mgr.iRobo.iAdd = new Vector2(0, 0);

                    Mgr.iHums.iAdd = new Vector2(0, 0);

                    // Stops movement and the engine loop, then goes straight to i80GameEnd,
                    // skipping the sounds and long vibration of i80GameEndInit.
                    Mgr.iNowMode = iMode.i80GameEnd;
                    break;
                #endregion


                #region ヒューマンミス
                case iMode.i50HumanMiss:
                    // Lets iHums fall back at 2 per update until it reaches its starting Y, then
                    // sets a looping pose and ends the round.
                    if (Mgr.iHums.iDst.Bottom < Mgr.iHums.iPosInit.Y)
                    {
                        Mgr.iHums.iAdd = new Vector2(0, 2);
                    }
                    else
                    {
                        Mgr.iHums.SetAni(true, 800, -76, -77);
                        Mgr.iHums.iAdd = new Vector2(0, 0);


                        Mgr.iNowMode = iMode.i80GameEndInit;
                    }
                    break;

                #endregion

                #region ゲームエンド


                case iMode.i80GameEndInit:
                    Mgr.iVibrationSet(-1, 1200, 0.9f, 0.4f);
                    Mgr.iPlay("oh"); Mgr.iPlay("over2");

                    Mgr.iStop("engineloop");
                    // Stops every moving sprite, so the end screen shows a still scene.
                    Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                    Mgr.iRobo.iAdd = new Vector2(0, 0);

                    Mgr.iHums.iAdd = new Vector2(0, 0);

                    Mgr.iNowMode = iMode.i80GameEnd;
                    break;

                case iMode.i80GameEnd:

                    // Every 5000 TTM_Total units on the end screen, a score above 14 launches
                    // fireworks, with the second argument rising with the score (21 passes > 20
                    // and uses 7). Lower scores launch none but still push the timer forward.
                    if (NextFireWork < Mgr.TTM_Total())
                    {
                        if (Mgr.gData.iScoreNow > 22) { Mgr.SetFireworks(13, 99, 1.8f, 150, 100); }
                        else if (Mgr.gData.iScoreNow > 20) { Mgr.SetFireworks(13, 7, 1.8f, 150, 100); }
                        else if (Mgr.gData.iScoreNow > 18) { Mgr.SetFireworks(13, 5, 1.8f, 150, 100); }
                        else if (Mgr.gData.iScoreNow > 16) { Mgr.SetFireworks(13, 4, 1.8f, 150, 100); }
                        else if (Mgr.gData.iScoreNow > 14) { Mgr.SetFireworks(13, 3, 1.8f, 150, 100); }

                        NextFireWork = Mgr.TTM_Total() + 5000;
                    }

                    // Y on a pad or keyboard restarts from i10GameInit, which sets the sprites up
                    // again and resets the score.
                    if (Mgr.input.onPress(Buttons.Y, null, out player)
                        || Mgr.input.onPress(Keys.Y, null, out player))
                    {
                        Mgr.iNowMode = iMode.i10GameInit;
                    }
                    break;

                #endregion


                #region ウエイト系
                case iMode.iWait:
                    // Generic delay step: holds until TTM_Total passes iNxtTimer, then switches to
                    // the stored iNxtMode.
                    if (Mgr.TTM_Total() > Mgr.iNxtTimer)
                    {
                        Mgr.iNowMode = Mgr.iNxtMode;
                    }

                    break;
                #endregion



                case iMode.i99CloseCheck:
                    Mgr.CloseCheck();
                    break;

                default:

                    break;

            }



            // Sprites are updated after the switch, so they use the velocities this update's step
            // has just set.
            Mgr.iHums.Update(Mgr.TTM_Total());
            Mgr.iShipStart.Update(Mgr.TTM_Total());


            // Runs in every mode. If frame 0 sinks below its starting Y, it is stopped, snapped
            // back to that Y and the round is sent to i80GameEndInit.
            if (Mgr.iShipM[0].iDst.Bottom > Mgr.iShipM[0].iPosInit.Y)
            {
                Mgr.iShipM[0].iAdd = new Vector2(0, 0);
                Mgr.iShipM[0].iPos.Y = Mgr.iShipM[0].iPosInit.Y;
                Mgr.iNowMode = iMode.i80GameEndInit;
            }



            // Keeps all ship frames acting as one ship. Each copies frame 0's position and
            // velocity, and only the frame at iNowIndex is shown, so -1 hides them all.
            for (int i = 0; i < Mgr.iShipM.Length; i++)
            {
                Mgr.iShipM[i].iPos = Mgr.iShipM[0].iPos;
                Mgr.iShipM[i].iAdd = Mgr.iShipM[0].iAdd;
                Mgr.iShipM[i].Visible = (i == Mgr.iNowIndex);
            }

            for (int i = 0; i < Mgr.iShipM.Length; i++)
            {
                Mgr.iShipM[i].Update(Mgr.TTM_Total());
            }

            Mgr.iRobo.Update(Mgr.TTM_Total());
            Mgr.iArea.Update(Mgr.TTM_Total());

            // Only frame 0 receives input, matching the copy loop that makes it the one every
            // other frame follows.
            Mgr.iShipM[0].iHandleInput(Mgr.input);

            // The range check covers frames 0 to 3 and skips the -1 of a fresh round, leaving
            // contact with frame 4 to i18DownFaceNow.
            if (Mgr.iNowIndex >= 0
                && Mgr.iNowIndex < 4
                && Mgr.iRobo.isHit(Mgr.iShipM[Mgr.iNowIndex]))
            {
                Mgr.iShipM[Mgr.iNowIndex].iRedZone = 1;
            }

            // Pause and bonus input are checked after all movement, so this update's step has
            // already run when a pause is taken.
            HandleInput(Mgr.input);



        }

        //描画
        public override void Draw(GameTime gameTime)
        {


            // Nothing is drawn once the manager has set its close flag.
            if (Mgr.blnCloseFlg) { return; }

            SpriteBatch spriteBatch = Mgr.spriteBatch;






            // Everything goes into one batch in painter's order, so later draws cover earlier
            // ones.
            spriteBatch.Begin();


            //描画

            int i2;
            Rectangle rect = new Rectangle();

            //上下に画像がわかれる
            rect = new Rectangle(0, 0, Mgr.iAreaFull.Width, Mgr.iAreaFull.Height - 120);
            // Only the upper part of the ground image (all but the bottom 120 pixels) goes here.
            // The same rectangle serves as source and destination, so the texture is not scaled.
            Mgr.spriteBatch.Draw(Mgr.gTex("mapground" + Mgr.iMapPicIndex[1].ToString("00")), rect, rect, Color.White);



            // Top 64-pixel half of the area image, 256 wide and centred horizontally, drawn behind
            // iRobo.
            Mgr.spriteBatch.Draw(Mgr.gTex("area"), new Rectangle((int)Mgr.VectorCenter.X - 128, 535, 256, 64), new Rectangle(0, 0, 256, 64), Color.White);

            Mgr.spriteBatch.Draw(Mgr.gTex("mapobje" + Mgr.iMapPicIndex[2].ToString("00")), Mgr.iAreaFull, null, Color.White);

            // iRobo is drawn between the two passes of the ground and area images, so their lower
            // parts cover its bottom.
            Mgr.iRobo.Draw();


            rect = new Rectangle(0, Mgr.iAreaFull.Height - 120, Mgr.iAreaFull.Width, 120);


            // The second pass of the same ground image draws only its bottom 120-pixel strip, over
            // iRobo.
            Mgr.spriteBatch.Draw(Mgr.gTex("mapground" + Mgr.iMapPicIndex[1].ToString("00")), rect, rect, Color.White);
            // The lower half of the area image sits at 599, directly under the upper half drawn at
            // 535 with height 64.
            Mgr.spriteBatch.Draw(Mgr.gTex("area"), new Rectangle((int)Mgr.VectorCenter.X - 128, 599, 256, 64), new Rectangle(0, 64, 256, 64), Color.White);

            Mgr.spriteBatch.Draw(Mgr.gTex("frame"), Mgr.iAreaFull, Color.White);

            Mgr.iHums.Draw();

            Mgr.iShipStart.Draw();
            // Every frame's Draw is called, but the Update loop leaves only the iNowIndex frame
            // visible.
            for (i2 = 0; i2 < Mgr.iShipM.Length; i2++)
            {
                Mgr.iShipM[i2].Draw();
            }


            //KITEI-------------------------
            //FONT_START


            Mgr.iDrawFont3041(new Vector2(Mgr.iSafeArea.Left + 15, Mgr.iSafeArea.Top), "PLAYCOUNT:" + Mgr.gData.PlayCount.ToString("00"), iAlignStyle.Left);
            // Score and high score are padded to two digits and right-aligned against the safe
            // area's right edge.
            Mgr.iDrawFont3041(new Vector2(Mgr.iSafeArea.Right - 15, Mgr.iSafeArea.Top), "SC:" + Mgr.gData.iScoreNow.ToString("00") + "/HI:" + Mgr.gData.iScoreHigh.ToString("00"), iAlignStyle.Right);

            //FONT_END


            //SafeAreaを緑色で表示
            if (Mgr.iTestMode.ViewSafeArea)
            {
                // Test-mode overlay that tints the safe area half-transparent green.
                Mgr.spriteBatch.Draw(Mgr.iTex["blank"], Mgr.iSafeArea, Color.Green * 0.5f);
            }

            if (Mgr.iNowMode == iMode.i11HitKey)
            {
                // Start and back prompts appear only while waiting for the first press.
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, Mgr.VectorCenter, new string[] { "A_START", "b_BACK MENU" }, new float[] { 1f, 1f }, 1, iNaviViewStyle.Tate);
            }

            if (Guide.IsTrialMode)
            {
                // Trial-mode banner across the bottom 32 pixels of the safe area.
                Mgr.DrawScBoxText("トライアルモード", new Rectangle(Mgr.iSafeArea.Left, Mgr.iSafeArea.Bottom - 32, Mgr.iSafeArea.Width, 32), Color.White*0.9f, iAlignStyle.Center);
            }

            if (Mgr.iNowMode == iMode.i80GameEnd)
            {
                string Msg = "GAME OVER";
                string szLevel = "";
                // These ifs are not else-linked, so the last threshold passed wins. A score of 18
                // passes > 4, > 9, > 14 and > 16 and ends as NICE! with level B; scores up to 4
                // keep GAME OVER with no level line.
                if (Mgr.gData.iScoreNow > 4) { Msg = "OH NO!";szLevel = "E"; }
                if (Mgr.gData.iScoreNow > 9) { Msg = "SO CLOSE!"; szLevel = "D"; }
                if (Mgr.gData.iScoreNow > 14) { Msg = "NICE!"; szLevel = "C"; }
                if (Mgr.gData.iScoreNow > 16) { Msg = "NICE!"; szLevel = "B"; }
                if (Mgr.gData.iScoreNow > 19) { Msg = "GREAT!"; szLevel = "A"; }
                if (Mgr.gData.iScoreNow > 24) { Msg = "GREAT!"; szLevel = "S"; }
                if (Mgr.gData.iScoreNow > 25) { Msg = "GREAT!"; szLevel = "S+"; }
                if (Mgr.gData.iScoreNow > 26) { Msg = "PERFECT!!"; szLevel = "S++"; }
                // The level line is drawn only when some threshold was passed.
                if (szLevel != "")
                {
                    szLevel = "LEVEL=" + szLevel;
                    Mgr.iDrawFont3041(Mgr.VectorCenter + new Vector2(0f, -120), szLevel, iAlignStyle.Center);
                }
                Mgr.iDrawFont3041(Mgr.VectorCenter + new Vector2(0, -50f), Msg, iAlignStyle.Center);
                Mgr.iDrawButtonNavi(Mgr.spriteBatch, Mgr.VectorCenter, new string[] { "Y_TRY AGAIN" }, new float[] { 1f, 1f, 1f }, 1, iNaviViewStyle.Tate);
            }




            spriteBatch.End();
        }


        public void HandleInput(InputState input)
        {

            // Input is ignored while the component is hidden.
            if (!Visible)
            {
                return;
            }


            if (input == null)
                return;



            PlayerIndex player;


            // Once the high score is above 26, X launches a fireworks burst at any point in the
            // round.
            if (Mgr.gData.iScoreHigh > 26 && input.onPress(Buttons.X)
                )
            {
                Mgr.SetFireworks(12, 99, 1.8f, 150, 100);
            }







            // Pausing stops the engine loop, passes the pressing player to MenuBacking, calls
            // iSetGpsVisible(false) and clears Enabled.
            if (input.IsPauseGame(null, out player))
            {
                Mgr.iPlay("pib");
                Mgr.iStop("engineloop");
                Mgr.MenuBacking(player);
                Mgr.iSetGpsVisible(false);
                Enabled = false;
            }







        }





    }


}
