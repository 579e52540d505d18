using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace selnero.Tests
{
    /// <summary>
    /// A test's own game, run frame by frame on the test's thread up to the opening screen, with
    /// its save root in a new temporary folder. Games are not disposed, since MonoGame cannot start
    /// its sound again in the same process once a game is disposed, and are kept from the
    /// finalizer, which would unload their screens on another thread.
    /// </summary>
    public abstract class Play : IDisposable
    {
        static readonly List<Game> games = new List<Game>();
        protected readonly string saveRoot = Path.Combine(Path.GetTempPath(), "selnero-test-" + Guid.NewGuid().ToString("N"));
        protected GameStateManagementGame game;
        protected ScreenManager mgr;

        protected Play()
        {
            Guide.IsTrialMode = true;
            Environment.SetEnvironmentVariable("SELNERO_SAVE_ROOT", saveRoot);
        }

        protected static GameStateManagementGame NewGame()
        {
            GameStateManagementGame created = new GameStateManagementGame();
            games.Add(created);
            return created;
        }

        protected void Start()
        {
            game = NewGame();
            game.RunOneFrame();
            mgr = game.Components.OfType<ScreenManager>().Single();
            Until(() => mgr.GetScreens().Any(s => s is OpeningScreen && s.ScreenState == ScreenState.Active));
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
            if (Directory.Exists(saveRoot)) Directory.Delete(saveRoot, true);
        }

        protected string SaveFile
        {
            get { return Path.Combine(saveRoot, mgr.iSaveFilePath, mgr.iSaveFileName); }
        }

        protected void Frames(int count)
        {
            for (int i = 0; i < count; i++) game.RunOneFrame();
        }

        protected void Until(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++) game.RunOneFrame();
            Assert.True(done());
        }

        /// <summary>
        /// The screen that ScreenManager gives the input to: the top one coming on or active.
        /// </summary>
        protected GameScreen Top()
        {
            return mgr.GetScreens().LastOrDefault(s => s.ScreenState == ScreenState.TransitionOn || s.ScreenState == ScreenState.Active);
        }

        protected void Press(params Keys[] keys)
        {
            mgr.input.LastKeyboardState = new KeyboardState();
            mgr.input.CurrentKeyboardState = new KeyboardState(keys);
            Route();
        }

        protected void PressPad(PlayerIndex player, params Buttons[] buttons)
        {
            mgr.input.LastGamePadStates[(int)player] = new GamePadState();
            mgr.input.CurrentGamePadStates[(int)player] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            Route();
        }

        /// <summary>
        /// One frame's input as the game joins it: the top screen handles it, and a running
        /// GameplayScreen reads it in its Update; then the next frame runs.
        /// </summary>
        void Route()
        {
            GameScreen top = Top();
            if (top != null) top.HandleInput(mgr.input);
            if (mgr.gps.Enabled) mgr.gps.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
            Frames(2);
        }
    }
}
