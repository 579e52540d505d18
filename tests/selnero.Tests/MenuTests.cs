using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class MenuTests : Play
    {
        public MenuTests()
        {
            Start();
        }

        [Fact]
        public void PadButtonsOnTheOpeningBuyInTrialOnly()
        {
            CsLanguage.iLanguage = (int)iLang.ENG;
            // Console.Out is swapped for a StringWriter to catch the message box, and it is put
            // back in finally so a failed assert does not leave it swapped.
            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            Console.SetOut(written);
            try
            {
                PressPad(PlayerIndex.Two, Buttons.X);
                // The text is English because the language was set to ENG above.
                Assert.Contains("Please confirm it.", written.ToString());

                Guide.IsTrialMode = false;
                written.GetStringBuilder().Clear();
                PressPad(PlayerIndex.Two, Buttons.X);
                // Out of trial, the same press shows no box at all.
                Assert.Equal("", written.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.IsType<OpeningScreen>(Top());
        }

        [Fact]
        public void MenuMovesWithWrapSelectsAndGoesBack()
        {
            Press(Keys.Enter);
            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.IsType<OptionsMenuScreen>(Top());

            Press(Keys.Escape);
            Until(() => Top() is MainMenuScreen);
            // Up from the main menu lands on the help page.
            Press(Keys.Up);
            Press(Keys.Enter);
            Assert.IsType<MenuScreenPlayHelp>(Top());

            Press(Keys.Escape);
            Until(() => Top() is MainMenuScreen);
            Press(Keys.Escape);
            Until(() => Top() is OpeningScreen);
        }

        [Fact]
        public void OptionsApplyLanguageAndSoundAtOnce()
        {
            Press(Keys.Enter);
            Until(() => mgr.iRequest == eRequest.iNone);
            mgr.gData.iLanguage = (int)iLang.JAP;
            Press(Keys.Down);
            Press(Keys.Enter);

            // Right moves from Japanese to English and takes effect at once, not only on leaving
            // the menu.
            Press(Keys.Right);
            Assert.Equal((int)iLang.ENG, CsLanguage.iLanguage);
            // A second Right stays on English: the choice does not wrap.
            Press(Keys.Right);
            Assert.Equal((int)iLang.ENG, CsLanguage.iLanguage);
            Press(Keys.Left);
            Assert.Equal((int)iLang.JAP, CsLanguage.iLanguage);

            Press(Keys.Down);
            Press(Keys.Right);
            // The new volume is applied to the loaded sound as well as stored in gData.
            Assert.Equal(0.9f, mgr.gData.VolumeSE);
            Assert.Equal(0.9f, mgr.iSound["pia"].seIns.Volume);

            // A trial does not save the settings on the way back.
            Press(Keys.Escape);
            Until(() => Top() is MainMenuScreen);
            Assert.Equal(eRequest.iNone, mgr.iRequest);
        }

        [Fact]
        public void DataResetAsksThenRewritesTheFile()
        {
            // Out of trial, so the reset writes the save file.
            Guide.IsTrialMode = false;
            Press(Keys.Enter);
            Until(() => mgr.iRequest == eRequest.iNone);
            mgr.gData.iScoreHigh = 30;
            Press(Keys.Down);
            Press(Keys.Enter);

            Press(Keys.Up);
            Press(Keys.Enter);
            Assert.Equal("データを初期化しますか?", Assert.IsType<ExitMenuScreen>(Top()).menuTitle);
            Press(Keys.Enter);
            Until(() => mgr.iRequest == eRequest.iNone);

            Assert.Equal(0, mgr.gData.iScoreHigh);
            // The save file is XML, so the reset shows up as the element holding 0.
            Assert.Contains("<iScoreHigh>0</iScoreHigh>", File.ReadAllText(SaveFile));
            Assert.IsType<OpeningScreen>(Top());
        }

        /// <summary>
        /// A menu with an empty title and no entries.
        /// </summary>
        class EmptyMenu : MenuScreen
        {
            public EmptyMenu() : base("") { }
        }

        [Fact]
        public void AMenuWithNoEntriesDrawsAndGoesBack()
        {
            // Checks that drawing, select and cancel work with nothing to select.
            mgr.AddScreen(new EmptyMenu(), null);
            Frames(2);
            Press(Keys.Enter);
            Press(Keys.Escape);
            Until(() => Top() is OpeningScreen);
        }

        [Fact]
        public void HelpPageShowsInBothLanguages()
        {
            Press(Keys.Enter);
            Press(Keys.Up);
            Press(Keys.Enter);
            Assert.IsType<MenuScreenPlayHelp>(Top());

            // The help page is drawn for two frames in each language; the test passes if neither
            // throws.
            CsLanguage.iLanguage = (int)iLang.JAP;
            Frames(2);
            CsLanguage.iLanguage = (int)iLang.ENG;
            Frames(2);
            Press(Keys.Escape);
            Until(() => Top() is MainMenuScreen);
        }
    }
}
