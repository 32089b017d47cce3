// Stand-in for the Xbox sign-in, guide and marketplace services (Microsoft.Xna.Framework.GamerServices),
// which no registry serves and which cannot run here. Profiles are local only, nobody is signed in at
// start, and billing always answers unpaid: the game stays in trial mode unless a test's own call
// (Guide.SimulateTrialMode) changes it.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Keeps the place of the gamer services pump in the game's components.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    /// <summary>The profiles signed in on the four pads; null where nobody is signed in.</summary>
    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        public int Count
        {
            get
            {
                int count = 0;
                foreach (SignedInGamer gamer in gamers)
                    if (gamer != null)
                        count++;
                return count;
            }
        }

        /// <summary>Signs a local profile in on a pad (the stand-in's own call; the guide and tests use it).</summary>
        public SignedInGamer SignIn(PlayerIndex index, string gamertag)
        {
            gamers[(int)index] = new SignedInGamer(index, gamertag);
            return gamers[(int)index];
        }

        /// <summary>Signs the profile on a pad out (the stand-in's own call, for tests).</summary>
        public void SignOut(PlayerIndex index)
        {
            gamers[(int)index] = null;
        }
    }

    public class SignedInGamer : Gamer
    {
        private readonly GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(PlayerIndex index, string gamertag)
        {
            PlayerIndex = index;
            Gamertag = gamertag;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>The stand-in has no Live accounts.</summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public class GamerPrivileges
    {
        /// <summary>Local profiles may not buy anything.</summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class GamerProfile
    {
        /// <summary>A blank placeholder picture (PNG).</summary>
        public Stream GetGamerPicture()
        {
            return typeof(GamerProfile).Assembly.GetManifestResourceStream("GamerPicture.png");
        }
    }

    public static class Guide
    {
        /// <summary>Only a test's own call changes this; the game never sets it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>The stand-in's guide finishes at once, so it is never left showing.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs a local profile in on the lowest-numbered connected pad that has none, named after
        /// that pad. Online-only requests sign nobody in: there are no Live accounts here.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (onlineOnly)
                return;
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (Gamer.SignedInGamers[index] == null && GamePad.GetState(index).IsConnected)
                {
                    Gamer.SignedInGamers.SignIn(index, "Player " + index);
                    return;
                }
            }
        }

        /// <summary>Billing stand-in: nothing is ever bought.</summary>
        public static void ShowMarketplace(PlayerIndex player) { }

        /// <summary>There is no message service to send to.</summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients) { }
    }
}
