using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace selnero
{
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// For instance the main menu, the options menu, the "are you sure you
    /// want to quit" message box, and the main game itself are all implemented
    /// as screens.
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties

        /// <summary>
        /// Normally when one screen is brought up over the top of another,
        /// the first screen will transition off to make room for the new
        /// one. This property indicates whether the screen is only a small
        /// popup, in which case screens underneath it do not need to bother
        /// transitioning off.
        /// </summary>
        public bool IsPopup
        {
            get { return this.isPopup; }

            protected set { this.isPopup = value; }
        }
        bool isPopup;

        /// <summary>
        /// Gets or sets the logical name of this screen instance.
        /// </summary>
        public string ScreenName { get; set; }

        /// <summary>
        /// Gets or sets how long the screen takes to
        /// transition on when it is activated.
        /// </summary>
        public TimeSpan TransitionOnTime
        {
            get { return this.transitionOnTime; }

            protected set { this.transitionOnTime = value; }
        }
        TimeSpan transitionOnTime = TimeSpan.Zero;

        /// <summary>
        /// Gets or sets how long the screen takes to
        /// transition off when it is deactivated.
        /// </summary>
        public TimeSpan TransitionOffTime
        {
            get { return this.transitionOffTime; }

            protected set { this.transitionOffTime = value; }
        }
        TimeSpan transitionOffTime = TimeSpan.Zero;

        /// <summary>
        /// Gets or sets timers which are used to blink various screen elements
        /// </summary>
        public float BlinkTimer { get; set; }
        public float BlinkTimerAlpha { get; set; }
        public float BlinkTimerAlpha200 { get; set; }
        public float BlinkTimer100 { get; set; }
        public float BlinkTimer200 { get; set; }
        public int BlinkTimer200Add { get; set; }

        /// <summary>
        /// Gets how far along the transition is, with 0
        /// meaning it has finished, 1.0 the beginning, and
        /// in-between values indicating further along.
        /// </summary>
        public float TransitionPosition
        {
            get { return this.transitionPosition; }

            protected set { this.transitionPosition = value; }
        }
        /// <summary>
        /// Starting at 1 means a new screen begins fully transitioned off and fades in.
        /// </summary>
        float transitionPosition = 1;

        /// <summary>
        /// Gets or sets the alpha opacity of the screen, used
        /// primarily for fading, with a range of 0.0 to 1.0
        /// </summary>
        public float Alpha
        {
            get { return this.alpha; }

            // Out-of-range values are clamped to 0 to 1 instead of rejected.
            protected set
            {
                alpha = value;
                if (alpha > 1) alpha = 1; 
                if (alpha < 0) alpha = 0;
            }
        }
        float alpha = 1;

        /// <summary>
        /// gets the inverse of the gameScreen "TransitionPosition"
        /// </summary>
        public float TransitionAlpha
        {
            // This is 1 when the transition is finished and the screen is fully on, and 0 when it
            // is fully off.
            get { return 1f - TransitionPosition; }
        }

        /// <summary>
        /// Gets the current state of the screen instance
        /// </summary>
        public ScreenState ScreenState
        {
            get { return this.screenState; }

            protected set { this.screenState = value; }
        }
        ScreenState screenState = ScreenState.TransitionOn;

        /// <summary>
        /// Gets whether the screen is exiting.
        /// </summary>
        public bool IsExiting
        {
            get { return this.isExiting; }
            protected internal set { this.isExiting = value; }
        }
        bool isExiting = false;

        // the screen is active when no other screen has
        // the focus and it is transitioning on or active
        public bool IsActive
        {
            get
            {
                // This reads the focus flag stored by the latest Update, so it reflects the
                // previous Update call.
                return !otherScreenHasFocus &&
                    (screenState == ScreenState.TransitionOn ||
                     screenState == ScreenState.Active);
            }
        }
        bool otherScreenHasFocus;


        /// <summary>
        /// Gets the ScreenManager that this screen belongs to.
        /// </summary>
        public ScreenManager Mgr
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }


        /// <summary>
        /// Gets the "ControllingPlayer" index value for the screen.
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }

        /// <summary>
        /// Gets the gestures the screen is interested in. Screens should be as specific
        /// as possible with gestures to increase the chance that they are handled
        /// when you layer screens.
        /// </summary>
        public GestureType EnabledGestures
        {
            get { return enabledGestures; }
            protected set
            {
                enabledGestures = value;

                // the gestures were changed
                if (ScreenState == ScreenState.Active)
                {
                    TouchPanel.EnabledGestures = value;
                }
            }
        }

        #endregion

        #region Fields


        /// <summary>
        /// the player that controls this screen
        /// </summary>
        private PlayerIndex? controllingPlayer;

        /// <summary>
        /// the ScreenManager that this screen belongs to
        /// </summary>
        private ScreenManager screenManager;

        /// <summary>
        /// the gestures property would determine what gesture 
        /// constants the screen is using to react to input.
        /// </summary>
        private GestureType enabledGestures = GestureType.None;

        #endregion

        #region Initialization

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public virtual void LoadContent()
        {
            

        }

        /// <summary>
        /// Unload content for the screen.
        /// </summary>
        public virtual void UnloadContent()
        {
            

        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows the screen to run logic such as updating the transition position.
        /// </summary>
        public virtual void Update(GameTime gameTime,
            bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            //点滅タイマー0〜3.14

            BlinkTimer += 40 * 0.001f;
            // BlinkTimer steps by a fixed 0.04 per Update call, not by elapsed time, so its speed
            // follows the update rate. It passes 3.14 after 79 calls and restarts at 0, so it
            // covers one half wave of the sine below.
            if (BlinkTimer > 3.14f)
            {
                BlinkTimer = 0f;
            }

            // Sin over 0 to 3.14 rises from 0 to 1 and back. Values under 0.3 are raised to 0.3
            // and values over 0.5 jump to 1.0, so the alpha mostly sits at 0.3 or 1.0. For
            // example, a timer of 0.2 gives 0.3, and 1.57 gives 1.0.
            BlinkTimerAlpha = (float)Math.Sin(BlinkTimer);
            if (BlinkTimerAlpha < 0.3f) BlinkTimerAlpha = 0.3f;
            if (BlinkTimerAlpha > 0.5f) BlinkTimerAlpha = 1.0f;

            //点滅タイマー0〜1
            BlinkTimer100 += 50 * 0.001f;
            // This is a sawtooth that steps 0.05 per call and drops back to 0 after passing 1,
            // about every 20 calls.
            if (BlinkTimer100 > 1)
            {
                BlinkTimer100 = 0f;
            }

            //点滅タイマー0〜1往復
            if (BlinkTimer200Add >= 0)
            {
                BlinkTimer200 += 50 * 0.001f;
                if (BlinkTimer200 > 1)
                {
                    BlinkTimer200Add = -1;
                }
            }
            else
            {
                BlinkTimer200 -= 50 * 0.001f;
                if (BlinkTimer200 < 0.05f)
                {
                    BlinkTimer200Add = 1;
                }
            }

            // Sin(x * 3.14) goes 0 to 1 to 0 as x goes 0 to 1, so one rise-and-fall round trip of
            // BlinkTimer200 gives two pulses.
            BlinkTimerAlpha200 = (float)Math.Sin(BlinkTimer200 * 3.14);

            // Exiting is checked before covering, so a screen that is leaving always fades out and
            // is then removed, even while covered.
            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                // A false return means the fade-out has reached 1. Mgr must be set by then,
                // because the screen removes itself here.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // When the transition finishes, remove the screen.
                    Mgr.RemoveScreen(this);
                }


            }
            else if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    // Transition finished, screen is hidden.
                    screenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    // Transition finished, screen is active.
                    screenState = ScreenState.Active;
                }
            }
        }


        /// <summary>
        /// Helper for updating the screen transition position.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta;

            // A zero duration gives a step of 1, so the transition ends in one update. This also
            // avoids dividing by zero.
            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            // A direction of +1 moves toward 1, which is hidden. A direction of -1 moves toward 0,
            // which is fully shown.
            transitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1)))
            {
                // The last step can overshoot. Clamping keeps TransitionPosition, and therefore
                // TransitionAlpha, within 0 to 1.
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }



        /// <summary>
        /// allows the screen to handle user input. Unlike Update, this method
        /// is only called when the screen is active, and not when some other
        /// screen has taken the focus.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        /// <summary>
        /// This is called when the screen should draw itself.
        /// </summary>
        public virtual void Draw(GameTime gameTime) { }

        #endregion

        #region Public Methods
        public void ExitScreen()
        {

            // With no fade-out time the screen is removed right away. Otherwise the flag alone
            // makes Update run the fade-out and remove it at the end.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                // just deactivate immediately
                isExiting = true;
                Mgr.RemoveScreen(this);
            }
            else
            {
                // start the transition out
                isExiting = true;
            }
        }

        #endregion
    }
}
