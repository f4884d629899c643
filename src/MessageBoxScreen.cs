/*
 * Shows a popup with a text message and raises Accepted or Cancelled on select or cancel input,
 * then removes itself. By default it adds a line that says which button accepts and which cancels.
 * Draw dims the screens underneath, then draws a gradient panel padded around the measured
 * message, and both fade with the transition.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
#endregion

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// The full text drawn, including the button instructions when they are included.
        /// </summary>
        string message;
        Texture2D gradientTexture;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the index of the pad that pressed select, before the screen starts to exit.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        /// <summary>
        /// Raised with the index of the pad that pressed cancel, before the screen starts to exit.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        public MessageBoxScreen(string message)
            : this(message, true)
        { }
        
        public MessageBoxScreen( string message, bool includeUsageText ) {
            if ( includeUsageText ) {
                // The instruction lines are added to the caller's text, so Draw measures and
                // centres both together.
                this.message = message + "\nA = Bail Out,\nB = Stay The Course";
            } else {
                this.message = message;
            }

            // Marked as a popup for the screen manager; it fills no full-screen background of its
            // own.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent() {
            // Uses the game's shared content manager rather than one for this screen, so there is
            // no UnloadContent and the gradient stays loaded.
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("gradient");
        }

        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Select is checked before cancel, so only one event fires per frame; playerIndex
            // reports which pad actually pressed.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex)) {
                // The null check skips the call when nobody has subscribed.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex)) {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }
        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Integer maths on the byte: at a full TransitionAlpha of 255 the dimming is 255 * 2 /
            // 3 = 170, so the screens behind stay partly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The panel extends 32 pixels left and right and 16 pixels above and below the text;
            // 200 by 60 pixels of text on a 1280 by 720 viewport gives a panel at (508, 314), 264
            // by 92 in size.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32, (int)textPosition.Y - 16, (int)textSize.X + 64, (int)textSize.Y + 32);


            // Only alpha follows the transition, so the gradient panel fades in and out with the
            // screen.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);

            spriteBatch.DrawString(font, message, textPosition, Color.Black);

            spriteBatch.End();
        }
        #endregion
    }
}
