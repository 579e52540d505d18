// Stand-in for Microsoft.Xna.Framework.GamerServices, the Xbox LIVE services (sign-in, marketplace,
// trial licence and system dialogs) that MonoGame does not have. Nobody is signed in, the game stays
// a trial, the marketplace buys nothing and a message box is written to the console.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class Gamer
    {
        /// <summary>
        /// Nobody is signed in.
        /// </summary>
        public static IEnumerable<SignedInGamer> SignedInGamers
        {
            get { return new SignedInGamer[0]; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; }
        public PlayerIndex PlayerIndex { get; }
    }

    public static class Guide
    {
        /// <summary>
        /// Always a trial (unpaid); only a test sets it to false.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Buys nothing.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Writes the box to the console and completes at once with no button chosen.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text + " (" + string.Join(" / ", buttons) + ")");
            return Storage.StorageDevice.Completed<int?>(null, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }
    }
}
