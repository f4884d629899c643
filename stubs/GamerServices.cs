// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (sign-in, profiles, the Guide and the marketplace),
// called members only. Nobody is signed in to a real service: the gamertags on pads One to Four come from the
// setting RPS_GAMERTAGS (comma-separated, an empty entry leaves that pad signed out); by default one Live gamer
// on Player One, named after the OS user. The marketplace answers unpaid: the game stays in trial mode unless a
// test sets SimulateTrialMode, and ShowMarketplace buys nothing.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        internal static Game CurrentGame;

        public GamerServicesComponent(Game game)
            : base(game)
        {
            CurrentGame = game;
        }
    }

    public static class Guide
    {
        /// <summary>Only tests set this; the game itself never leaves trial mode.</summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Trace.WriteLine("Marketplace stand-in: nothing can be bought here (" + player + ").");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Trace.WriteLine("Sign-in stand-in: set RPS_GAMERTAGS to sign gamers in.");
        }
    }

    public class GamerProfile
    {
        Texture2D gamerPicture;
        string gamertag;

        internal GamerProfile(string gamertag)
        {
            this.gamertag = gamertag;
        }

        /// <summary>A plain picture in a colour of its own for each gamertag.</summary>
        public Texture2D GamerPicture
        {
            get
            {
                if (gamerPicture == null)
                {
                    int hash = 17;
                    foreach (char c in gamertag)
                        hash = hash * 31 + c;
                    Color[] pixels = new Color[64 * 64];
                    Color colour = new Color(hash & 0xFF, (hash >> 8) & 0xFF, (hash >> 16) & 0xFF);
                    for (int i = 0; i < pixels.Length; i++)
                        pixels[i] = colour;
                    gamerPicture = new Texture2D(GamerServicesComponent.CurrentGame.GraphicsDevice, 64, 64);
                    gamerPicture.SetData(pixels);
                }
                return gamerPicture;
            }
        }
    }

    public abstract class Gamer
    {
        static SignedInGamerCollection signedInGamers;
        GamerProfile profile;

        public string Gamertag { get; protected set; }

        public object Tag { get; set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get
            {
                if (signedInGamers == null)
                    signedInGamers = new SignedInGamerCollection(
                        Environment.GetEnvironmentVariable("RPS_GAMERTAGS") ?? Environment.UserName);
                return signedInGamers;
            }
        }

        public GamerProfile GetProfile()
        {
            if (profile == null)
                profile = new GamerProfile(Gamertag);
            return profile;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            IsSignedInToLive = true;
            Privileges = new GamerPrivileges();
            Privileges.AllowPurchaseContent = true;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsSignedInToLive { get; set; }

        public bool IsGuest { get; set; }

        public GamerPrivileges Privileges { get; private set; }
    }

    public class SignedInGamerCollection
    {
        SignedInGamer[] gamers = new SignedInGamer[4];

        internal SignedInGamerCollection(string gamertags)
        {
            string[] tags = gamertags.Split(',');
            for (int i = 0; i < tags.Length && i < gamers.Length; i++)
            {
                if (tags[i].Trim().Length > 0)
                    gamers[i] = new SignedInGamer(tags[i].Trim(), (PlayerIndex)i);
            }
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message)
            : base(message)
        { }
    }
}
