using System;
using Microsoft.Xna.Framework;

namespace RPS_SuperXtremeHDRemix
{
    class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }

    /// <summary>
    /// One line of a MenuScreen: its text, its colours when selected and not, and an offset from the place
    /// the menu gives it. Raises Selected when chosen.
    /// </summary>
    class MenuEntry
    {
        Color selectedColor = Color.Yellow;
        Color color = Color.White;
        Vector2 offset;

        public string Text { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        public MenuEntry(string text)
        {
            Text = text;
        }

        public MenuEntry(string text, Color selectedColor, Color color, Vector2 offset)
            : this(text)
        {
            this.selectedColor = selectedColor;
            this.color = color;
            this.offset = offset;
        }

        internal void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public void Draw(MenuScreen screen, Vector2 position, bool isSelected)
        {
            Color drawColor = (isSelected ? selectedColor : color) * (screen.TransitionAlpha / 255f);

            screen.ScreenManager.SpriteBatch.DrawString(screen.ScreenManager.Font, Text, position + offset, drawColor);
        }
    }
}
