/*
 * Pause popup for a running match, built by the constructor from whether a network session exists
 * and whether this copy hosts it. Quit and Leave Session both open a confirmation box, and
 * accepting it disposes any session and loads the main menu with a fresh Rounds. Return To Lobby
 * ends the networked game for everyone. Draw dims the match behind the menu before the menu draws
 * itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Popup menu over a match: resume, or quit to the main menu after a confirmation. In a network
    /// session the host can end the game back to the lobby, and anyone can leave the session.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        NetworkSession networkSession;

        public PauseMenuScreen(NetworkSession networkSession)
            : base("Paused")
        {
            this.networkSession = networkSession;
            // As a popup it does not set coveredByOtherScreen in ScreenManager.Update, so the
            // match beneath keeps being drawn behind the menu.
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            resumeGameMenuEntry.Selected += OnCancel;
            MenuEntries.Add(resumeGameMenuEntry);

            // A null session means a local match, so only a plain quit is offered.
            if (networkSession == null)
            {
                MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");
                quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
                MenuEntries.Add(quitGameMenuEntry);
            }
            else
            {
                if (networkSession.IsHost)
                {
                    MenuEntry lobbyMenuEntry = new MenuEntry("Return To Lobby");
                    lobbyMenuEntry.Selected += ReturnToLobbyMenuEntrySelected;
                    MenuEntries.Add(lobbyMenuEntry);
                }

                MenuEntry leaveSessionMenuEntry = new MenuEntry("Leave Session");
                leaveSessionMenuEntry.Selected += QuitGameMenuEntrySelected;
                MenuEntries.Add(leaveSessionMenuEntry);
            }
        }

        /// <summary>
        /// Quit Game and Leave Session share this handler; only the wording of the question
        /// differs.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(
                networkSession == null ? "Are you sure you want to quit this game?" :
                                         "Are you sure you want to leave this session?");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            // Passing ControllingPlayer ties the confirmation to the same pad that opened the
            // pause menu.
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            if (networkSession != null)
                networkSession.Dispose();

            // A new Rounds resets the match settings to three rounds with the picker not yet used.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen(new Rounds()));
        }

        /// <summary>The match follows the session back to the lobby on every machine.</summary>
        void ReturnToLobbyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // EndGame runs only while Playing, so pressing this again after the session is back in
            // the Lobby does nothing.
            if (networkSession.SessionState == NetworkSessionState.Playing)
                networkSession.EndGame();
        }

        public override void Draw(GameTime gameTime)
        {
            // Fades to two thirds of the transition alpha: a full 255 gives 170, so the match
            // stays faintly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }
    }
}
