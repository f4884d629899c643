/*
 * Owns the entry list that subclasses fill through MenuEntries, plus the index of the selected
 * entry. HandleInput moves that index with wrap-around and then either fires the selected entry's
 * Selected event or calls OnCancel, which subclasses may override; by default cancel exits the
 * screen. Draw lays the entries out one font line apart from a fixed start, shifts them by the
 * transition position and draws the title centred near the top.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// A screen with a title and a list of entries: up and down move the selection, select chooses the
    /// entry and cancel leaves the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Wraps round: going up from entry 0 of six lands on entry 5.
                selectedEntry--;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                // Going down from the last entry lands on entry 0.
                selectedEntry++;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            PlayerIndex playerIndex;

            // Select is checked first, so a frame with both a select and a cancel press only
            // selects.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                OnSelectEntry(selectedEntry, playerIndex);
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>Lets a menu entry's Selected event cancel the screen.</summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(100, 150);

            // The entries slide in from the right and out to the left as the screen transitions.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            // Squaring slows the slide as the screen settles. At position 0.5 the offset is 0.25,
            // which puts the entries 64 pixels left of X 100 while coming on and 128 pixels right
            // of it in any other state.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // The highlight needs an active screen, so a menu under a popup draws every entry
                // in its normal colour.
                menuEntries[i].Draw(this, position, IsActive && (i == selectedEntry));
                position.Y += font.LineSpacing;
            }

            Vector2 titlePosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 80);
            // With the origin at half the measured size and the position at mid-width, the title
            // is centred there, and the 1.25 scale grows it about that centre.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192) * (TransitionAlpha / 255f);
            // The title rises by up to 100 pixels as the screen moves away from fully on.
            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, 1.25f, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
