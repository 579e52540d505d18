using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class GameplayTests : Play
    {
        public GameplayTests()
        {
            Start();
            Press(Keys.Enter);
            Press(Keys.Enter);
            Until(() => mgr.iNowMode == iMode.i11HitKey);
        }

        [Fact]
        public void EnterAtStartCountsThePlayAndCountsDownToTheRun()
        {
            Press(Keys.Enter);

            Assert.Equal(1, mgr.gData.PlayCount);
            Assert.Equal(iMode.i12CountDown1, mgr.iNxtMode);
            Until(() => mgr.iNowMode == iMode.i13Run);
            Assert.False(mgr.IsSoundStop("engineloop"));

            // Pausing stops the engine.
            Press(Keys.Escape);
            Assert.True(mgr.IsSoundStop("engineloop"));
        }

        [Fact]
        public void JumpsFlipsAndScoresByDistance()
        {
            // One update only: a slow frame would let the game catch up past the whole flip.
            mgr.iNowMode = iMode.i14Jump;
            mgr.input.LastKeyboardState = new KeyboardState();
            mgr.input.CurrentKeyboardState = new KeyboardState(Keys.Enter);
            mgr.gps.Update(new GameTime());
            Assert.Equal(iMode.i15Rote, mgr.iNowMode);
            Assert.Equal(1, mgr.gData.iScoreNow);

            // Docking on the robot's face, after the fourth jet press, scores by the distance
            // from x 640.
            mgr.iNowIndex = 4;
            foreach (Charas ship in mgr.iShipM) ship.iPos = new Vector2(646, 200);
            mgr.iNowMode = iMode.i18DownFaceNow;
            mgr.gps.Update(new GameTime());
            Assert.Equal(1 + 7, mgr.gData.iScoreNow);
            Assert.Equal(iMode.i19RoboInit, mgr.iNowMode);

            // Landing scores by the distance between the robot and the area.
            mgr.iRobo.iPos = new Vector2(mgr.iRobo.iPos.X, mgr.iArea.iPos.Y + 12);
            mgr.iNowMode = iMode.i20RoboDw;
            Press(Keys.Enter);
            Assert.Equal(1 + 7 + 7, mgr.gData.iScoreNow);

            // Twenty pixels off the centre docks for nothing and ends in the judgement.
            foreach (Charas ship in mgr.iShipM) ship.iPos = new Vector2(660, 200);
            mgr.iNowMode = iMode.i18DownFaceNow;
            mgr.gps.Update(new GameTime());
            Assert.Equal(1 + 7 + 7, mgr.gData.iScoreNow);
            Assert.Equal(iMode.i30Hantei, mgr.iNowMode);
        }

        [Fact]
        public void HitsFollowTheScaleTheSpritesAreDrawnAt()
        {
            Charas robo = new Charas();
            robo.Init("robo", mgr, new Rectangle(0, 0, 196, 480), 2f, new Vector2(640, 600), iAlign.Bottom);
            robo.InitColision();
            Charas ship = new Charas();
            ship.Init("ship00", mgr, new Rectangle(0, 0, 128, 128), 1f, new Vector2(850, 300), iAlign.Center);
            ship.InitColision();

            // The robot, twice its size, reaches x 838; the ship starts at x 786.
            Assert.True(robo.isHit(ship));
            ship.iPos.X = 950;
            Assert.False(robo.isHit(ship));
        }

        [Fact]
        public void GameEndFiresFireworksByScoreAndYPlaysAgain()
        {
            mgr.gData.iScoreNow = 14;
            mgr.iNowMode = iMode.i80GameEnd;
            Frames(1);
            Assert.Equal(0, mgr.PSFireBall.ActiveCount);

            mgr.gData.iScoreNow = 23;
            mgr.gps.NextFireWork = 0;
            Frames(1);
            Assert.Equal(13, mgr.PSFireBall.ActiveCount);

            // X gives twelve more once the high score is above 26.
            mgr.gData.iScoreHigh = 27;
            PressPad(PlayerIndex.One, Buttons.X);
            Assert.Equal(25, mgr.PSFireBall.ActiveCount);

            Press(Keys.Y);
            Assert.Equal(iMode.i11HitKey, mgr.iNowMode);
        }

        [Fact]
        public void EscapeAsksToGoBackAndCancelResumes()
        {
            Press(Keys.Escape);
            Assert.Equal("メニューに戻りますか?", Assert.IsType<ExitMenuScreen>(Top()).menuTitle);
            Assert.False(mgr.gps.Enabled);

            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.Null(Top());
            Assert.True(mgr.gps.Enabled);
            Assert.False(mgr.isPause);

            Press(Keys.Escape);
            Press(Keys.Enter);
            Until(() => Top() is MainMenuScreen);
            Assert.False(mgr.gps.Visible);
            Assert.Equal(eRequest.iNone, mgr.iRequest);
        }
    }
}
