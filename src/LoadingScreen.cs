/*
 * Load asks every current screen to exit and then adds a LoadingScreen that holds the screens to
 * show next. Each frame the loading screen counts the screens still present. Once it is the only
 * one left, it removes itself, adds the held screens with its own controlling player and resets
 * the game clock. The new screens are therefore built before the old ones leave, but they are only
 * added after the old ones have finished fading off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Moves from one set of screens to another: every screen present transitions off, then the new
    /// screens are added. A slow load shows "Loading..." meanwhile.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        bool loadingIsSlow;
        GameScreen[] screensToLoad;

        LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            // Every screen present is asked to exit before the loading screen is added, so the
            // loading screen is not among them.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once the other screens have gone, this one makes way for the screens it loads.
            if (ScreenManager.GetScreens().Length == 1)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                    ScreenManager.AddScreen(screen, ControllingPlayer);

                // Resetting the clock keeps the time spent adding the new screens from arriving as
                // one large ElapsedGameTime on the next update, which would jump their fade-on
                // straight to its end.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Without the slow flag nothing is drawn here, so a quick switch shows only the old
            // screens fading off.
            if (loadingIsSlow)
            {
                SpriteFont font = ScreenManager.Font;
                const string message = "Loading...";

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 textSize = font.MeasureString(message);
                // Half of the gap between viewport size and text size on each axis centres the
                // text both ways.
                Vector2 textPosition = (new Vector2(viewport.Width, viewport.Height) - textSize) / 2;

                ScreenManager.SpriteBatch.Begin();
                ScreenManager.SpriteBatch.DrawString(font, message, textPosition, Color.White * (TransitionAlpha / 255f));
                ScreenManager.SpriteBatch.End();
            }
        }
    }
}
