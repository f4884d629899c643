/*
 * Counts a 2.5 second timer down by each frame's elapsed seconds and starts its own exit when the
 * timer reaches zero. It draws one line of text that fades with the screen's transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Popup over the Magic 8 Ball while it thinks: it takes the input for the 2.5 seconds before the
    /// answer shows, then closes itself.
    /// </summary>
    class LoadingEightBall : GameScreen
    {
        float timeLeft = 2.5f;

        public LoadingEightBall()
        {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            timeLeft -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The IsExiting check stops ExitScreen from being called again on each later frame of
            // the 0.2 second fade-off, while timeLeft stays at or below zero.
            if (timeLeft <= 0 && !IsExiting)
                ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = ScreenManager.Font;
            const string message = "The spirits are thinking...";

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Centred across, three quarters of the way down: on a 1280 by 720 viewport the text
            // starts at Y 540.
            Vector2 position = new Vector2((viewport.Width - font.MeasureString(message).X) / 2, viewport.Height * 3 / 4);

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(font, message, position, Color.White * (TransitionAlpha / 255f));
            ScreenManager.SpriteBatch.End();
        }
    }
}
