/*
 * Builds six entries and hooks each one's Selected event to a handler, while the MenuScreen base
 * class turns input into those events. The two local choices replace all screens with a
 * GameplayScreen through LoadingScreen, and the two booleans differ between Single Player and
 * Local Match. The network choices create or find a System Link session, hand it to
 * NetworkSessionComponent for updating and move to the lobby; an exception on the way is shown in
 * a NetworkErrorScreen instead. The Magic 8 Ball and the exit question go on top of the menu
 * rather than replacing it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// The first screen: a match against the computer, a match between two pads, a network match hosted
    /// or joined over System Link, the Magic 8 Ball, and exit.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        public MainMenuScreen(Rounds rounds)
            : base("Rock Paper Scissors")
        {
            MenuEntry singlePlayerMenuEntry = new MenuEntry("Single Player");
            MenuEntry localMatchMenuEntry = new MenuEntry("Local Match");
            MenuEntry createSessionMenuEntry = new MenuEntry("Host Network Match");
            MenuEntry findSessionMenuEntry = new MenuEntry("Join Network Match");
            MenuEntry magic8BallMenuEntry = new MenuEntry("Magic 8 Ball");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            singlePlayerMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            localMatchMenuEntry.Selected += LocalMatchMenuEntrySelected;
            createSessionMenuEntry.Selected += CreateSessionMenuEntrySelected;
            findSessionMenuEntry.Selected += FindSessionMenuEntrySelected;
            magic8BallMenuEntry.Selected += Magic8BallMenuEntrySelected;
            // Exit uses the OnCancel overload that takes event arguments, so choosing it asks for
            // confirmation in the same way as pressing cancel.
            exitMenuEntry.Selected += OnCancel;

            MenuEntries.Add(singlePlayerMenuEntry);
            MenuEntries.Add(localMatchMenuEntry);
            MenuEntries.Add(createSessionMenuEntry);
            MenuEntries.Add(findSessionMenuEntry);
            MenuEntries.Add(magic8BallMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        /// <summary>The menu's music comes back whenever the menu is in view, as after the Magic 8 Ball.</summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!coveredByOtherScreen)
                ScreenManager.nextgamesong = ScreenManager.gamemusic;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen(null, true, false));
        }

        void LocalMatchMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen(null, false, true));
        }

        void CreateSessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            try
            {
                // One local gamer and at most two gamers in all, so the lobby's start check, which
                // needs more than one gamer, waits for exactly both.
                JoinLobby(NetworkSession.Create(NetworkSessionType.SystemLink, 1, 2));
            }
            catch (Exception exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), e.PlayerIndex);
            }
        }

        void FindSessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            try
            {
                // A null set of search properties leaves the search unfiltered, so any System Link
                // session for one local gamer is found.
                AvailableNetworkSessionCollection availableSessions =
                    NetworkSession.Find(NetworkSessionType.SystemLink, 1, null);

                // An empty result is turned into a join exception so that it reaches the same
                // error screen as a failed join.
                if (availableSessions.Count == 0)
                    throw new NetworkSessionJoinException("No session was found.", NetworkSessionJoinError.SessionNotFound);

                // The first session found is joined; the player is not offered a choice among
                // several.
                JoinLobby(NetworkSession.Join(availableSessions[0]));
            }
            catch (Exception exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), e.PlayerIndex);
            }
        }

        void JoinLobby(NetworkSession networkSession)
        {
            // The component must be running before the lobby shows, since the lobby only reads the
            // session's state and never updates it.
            NetworkSessionComponent.Create(ScreenManager, networkSession);

            // A new BackgroundScreen is loaded with the lobby because Load makes every current
            // screen exit, the old background included.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new LobbyScreen(networkSession));
        }

        /// <summary>The Magic 8 Ball goes over the menu, so leaving it comes back here.</summary>
        void Magic8BallMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new Magic8BallScreen(), e.PlayerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The question is added on top with the player who cancelled, so the menu stays
            // underneath it.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Are you sure you want to exit?");

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
    }
}
