/*
 * Tests startup: a full Run of the game's own loop observed by a component, the choice of language
 * from the UI culture, and quitting from the opening screen through the exit menu.
 */
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class StartTests : Play
    {
        /// <summary>
        /// Watches the running game's screens and ends the run once the opening screen is active.
        /// </summary>
        class Watcher : GameComponent
        {
            /// <summary>
            /// LogoFirst records whether ScrLogo was the only screen on the first Update.
            /// </summary>
            public bool LogoFirst, OpeningReached;
            int frames;

            public Watcher(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                GameScreen[] screens = Game.Components.OfType<ScreenManager>().Single().GetScreens();
                if (frames++ == 0) LogoFirst = screens.Single() is ScrLogo;
                OpeningReached = screens.Any(s => s is OpeningScreen && s.ScreenState == ScreenState.Active);
                // The limit of 600 frames ends a start that never reaches the opening screen, so
                // the assertions fail instead of the run hanging.
                if (OpeningReached || frames > 600) Game.Exit();
            }
        }

        [Fact]
        public void GameRunsFromTheLogoToTheOpeningScreen()
        {
            GameStateManagementGame run = NewGame();
            Watcher watcher = new Watcher(run);
            run.Components.Add(watcher);

            // Run blocks until Watcher calls Exit, unlike Play.Start, which steps frames one at a
            // time.
            run.Run();

            Assert.True(watcher.LogoFirst);
            Assert.True(watcher.OpeningReached);
            Assert.Equal(1280, run.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, run.GraphicsDevice.PresentationParameters.BackBufferHeight);
        }

        [Fact]
        public void LanguageIsJapaneseOnlyForJaJp()
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
                NewGame();
                Assert.Equal((int)iLang.JAP, CsLanguage.iLanguage);
                Assert.Equal((int)iLang.JAP, new GameSaveData().iLanguage);

                // The neutral "ja" culture gives English, so only the full ja-JP culture selects
                // Japanese.
                CultureInfo.CurrentUICulture = new CultureInfo("ja");
                NewGame();
                Assert.Equal((int)iLang.ENG, CsLanguage.iLanguage);
                Assert.Equal((int)iLang.ENG, new GameSaveData().iLanguage);
            }
            finally
            {
                // The culture is restored because the tests share one process and run one at a
                // time.
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void CancelOnTheOpeningAsksThenQuitsThroughTheEndingLogo()
        {
            Start();
            bool exited = false;
            game.Exiting += (sender, e) => exited = true;

            Press(Keys.Escape);
            Assert.Equal("ゲームを終了しますか?", Assert.IsType<ExitMenuScreen>(Top()).menuTitle);
            // Down and then Enter pick the entry below the default one, which closes the menu and
            // returns to the opening screen.
            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.IsType<OpeningScreen>(Top());

            Press(Keys.Escape);
            // Enter on the default entry confirms quitting, which shows ScrLogo before the game
            // raises Exiting.
            Press(Keys.Enter);
            Assert.IsType<ScrLogo>(Top());
            Until(() => exited);
        }
    }
}
