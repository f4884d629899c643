using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Updates the network session every frame while it lasts. When the session ends under the players,
    /// it brings them back to the main menu with a message.
    /// </summary>
    class NetworkSessionComponent : GameComponent
    {
        ScreenManager screenManager;
        NetworkSession networkSession;

        NetworkSessionComponent(ScreenManager screenManager, NetworkSession networkSession)
            : base(screenManager.Game)
        {
            this.screenManager = screenManager;
            this.networkSession = networkSession;
        }

        public static void Create(ScreenManager screenManager, NetworkSession networkSession)
        {
            screenManager.Game.Components.Add(new NetworkSessionComponent(screenManager, networkSession));
        }

        public override void Update(GameTime gameTime)
        {
            if (!networkSession.IsDisposed)
            {
                networkSession.Update();

                if (networkSession.SessionState == NetworkSessionState.Ended)
                {
                    networkSession.Dispose();
                    LoadingScreen.Load(screenManager, false, null, new BackgroundScreen(), new MainMenuScreen(new Rounds()));
                    screenManager.AddScreen(new MessageBoxScreen("The host has left the session.", false), null);
                }
            }

            if (networkSession.IsDisposed)
                Game.Components.Remove(this);
        }
    }
}
