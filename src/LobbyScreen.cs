/*
 * Drives a network session through its lobby by reading input and the session's state each frame;
 * NetworkSessionComponent keeps the session itself updated. Each local gamer toggles their own
 * ready flag with their own pad, while leaving is checked against the screen's controlling player.
 * The host's copy calls StartGame once more than one gamer is present and all are ready. Every
 * copy, host or not, moves to the match when it sees the session in the Playing state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Lists the gamers in the session and who is ready. A (select) toggles ready, B (cancel) leaves the
    /// session. The host starts the game once both gamers are ready, and every copy then loads the match.
    /// </summary>
    class LobbyScreen : GameScreen
    {
        NetworkSession networkSession;

        public LobbyScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;

            TransitionOnTime = System.TimeSpan.FromSeconds(0.5);
            TransitionOffTime = System.TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Each local gamer is checked against their own PlayerIndex, so one pad's A toggles
            // only that gamer's ready flag.
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                if (input.IsMenuSelect(gamer.SignedInGamer.PlayerIndex, out playerIndex))
                    gamer.IsReady = !gamer.IsReady;
            }

            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // The session is disposed before the menu loads; NetworkSessionComponent then sees
                // it disposed and removes itself from the game's components.
                networkSession.Dispose();
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen(new Rounds()));
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // After leaving, the session is disposed but this screen still updates while it fades
            // off, so the session must not be touched again.
            if (IsExiting || networkSession.IsDisposed)
                return;

            // Only the host may start. The count check stops a lone host, who is already everyone
            // that is ready, from starting a match alone.
            if (networkSession.IsHost && networkSession.SessionState == NetworkSessionState.Lobby &&
                networkSession.AllGamers.Count > 1 && networkSession.IsEveryoneReady)
            {
                networkSession.StartGame();
            }

            // The match takes its controls from the local gamer's pad.
            if (networkSession.SessionState == NetworkSessionState.Playing)
            {
                // Load makes this screen exit, so IsExiting is true on later frames and the match
                // is not loaded again while the session stays Playing.
                LoadingScreen.Load(ScreenManager, true, networkSession.LocalGamers[0].SignedInGamer.PlayerIndex,
                                   new GameplayScreen(networkSession, false, false));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Color color = Color.White * (TransitionAlpha / 255f);
            Vector2 position = new Vector2(100, 150);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Lobby: A = Ready, B = Leave", new Vector2(100, 80), color);

            foreach (NetworkGamer gamer in networkSession.AllGamers)
            {
                string text = gamer.Gamertag + (gamer.IsReady ? "  - Ready" : "");
                spriteBatch.DrawString(font, text, position, gamer.IsReady ? Color.LightGreen * (TransitionAlpha / 255f) : color);
                // Each gamer takes one line of the font's spacing, going down from Y 150.
                position.Y += font.LineSpacing;
            }

            spriteBatch.End();
        }
    }
}
