using System;
using Microsoft.Xna.Framework;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Popup menu over the match that chooses how many rounds it has. Closing it without a choice leaves
    /// the match waiting, and the match opens it again.
    /// </summary>
    class NumRoundsScreen : MenuScreen
    {
        Rounds rounds;

        public NumRoundsScreen(Rounds rounds)
            : base("How many rounds?")
        {
            this.rounds = rounds;
            rounds.pickingnow = true;
            rounds.donepicking = true;
            IsPopup = true;

            foreach (Int16 number in new Int16[] { 1, 3, 5, 7 })
            {
                MenuEntry entry = new MenuEntry(number + (number == 1 ? " Round" : " Rounds"));
                entry.Selected += delegate(object sender, PlayerIndexEventArgs e) { Choose(number); };
                MenuEntries.Add(entry);
            }
        }

        void Choose(Int16 number)
        {
            rounds.NumberRounds = number;
            rounds.selectrounds = false;
            rounds.pickingnow = false;
            rounds.donepicking = false;
            ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }
    }
}
