// Stands in for Microsoft.Xna.Framework.GamerServices, the Xbox 360 sign-in, marketplace and
// system UI (the Guide), which MonoGame does not have. Nothing here reaches a service: one local
// profile is signed in offline, the game stays in trial mode, and message boxes go to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Stubs;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon shown beside a message box's text.
    /// </summary>
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    /// <summary>
    /// The system UI. Nothing can be bought here, so the game is in trial mode unless a test turns
    /// that off through SimulateTrialMode.
    /// </summary>
    public static class Guide
    {
        static bool simulateTrialMode = true;

        /// <summary>
        /// Whether the game runs as an unpaid trial. True unless SimulateTrialMode was set false.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>
        /// The switch behind IsTrialMode; starts true. Only tests set it.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        /// <summary>
        /// No system UI is ever shown over the game.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// There is no marketplace: nothing is sold, so the game stays in trial mode.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Writes the title and text to standard output and completes at once, answering with the
        /// focus button; the callback is called before this returns.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title);
            Console.WriteLine(text);
            return CompletedAsyncResult.Finish(focusButton, callback, state);
        }

        /// <summary>
        /// The index of the button chosen in the message box.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedAsyncResult)result).Answer;
        }
    }

    /// <summary>
    /// A player's profile. Only its type is used.
    /// </summary>
    public class GamerProfile
    {
    }

    /// <summary>
    /// A player known to the system, by gamertag.
    /// </summary>
    public abstract class Gamer
    {
        static SignedInGamerCollection signedInGamers =
            new SignedInGamerCollection(new SignedInGamer(Environment.UserName, PlayerIndex.One));

        /// <summary>
        /// The profiles signed in on this machine: one local profile, on controller one, named
        /// after the operating system's user.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        string gamertag;
        public string Gamertag
        {
            get { return gamertag; }
        }

        protected Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }
    }

    /// <summary>
    /// A profile signed in on a controller. It is local only: not on Xbox LIVE and without the
    /// online or purchase privileges.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        PlayerIndex playerIndex;
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        GamerPrivileges privileges = new GamerPrivileges();
        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            this.playerIndex = playerIndex;
        }
    }

    /// <summary>
    /// What a profile may do on Xbox LIVE; an offline profile may do neither.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowOnlineSessions
        {
            get { return false; }
        }

        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The signed-in profiles, enumerable and indexed by controller.
    /// </summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        List<SignedInGamer> gamers = new List<SignedInGamer>();

        internal SignedInGamerCollection(params SignedInGamer[] gamers)
        {
            this.gamers.AddRange(gamers);
        }

        /// <summary>
        /// The profile signed in on the given controller, or null if there is none.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in gamers)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            return gamers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The component that ran the gamer services each frame. Here there is nothing to run.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
