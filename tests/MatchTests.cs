/*
 * Plays matches through the real screens. FromMainMenu walks from the main menu through the round
 * picker to the single GameplayScreen. PlayRound swaps that screen's random field for a
 * FixedRandom before each key, so the computer's hand is known. Results are read back from private
 * fields: curRounds for the winners and the round count, and the match-over box's message. The
 * tests cover scoring, draws, pausing, the round picker, and which local player and pad control
 * Player 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RPS_SuperXtremeHDRemix.Tests
{
    /// <summary>Makes the computer pick the hand a test asks for.</summary>
    class FixedRandom : Random
    {
        /// <summary>
        /// Every call returns this same value.
        /// </summary>
        double value;

        public FixedRandom(RPS pick)
        {
            // Plain arithmetic on the enum value: a pick whose integer value is 2 gives 0.021.
            value = (int)pick / 100.0 + 0.001;
        }

        /// <summary>
        /// Only NextDouble is overridden; the other Random members keep their base behaviour.
        /// </summary>
        public override double NextDouble()
        {
            return value;
        }
    }

    public class MatchTests
    {
        /// <summary>Starts a match from the main menu and picks the round count at that menu line.</summary>
        internal static GameplayScreen FromMainMenu(int menuLine, int roundsLine)
        {
            Harness.MainMenu(menuLine);
            // Two seconds let the menu's choice open the round picker before the assertion.
            Harness.Run(2);

            Assert.IsType<NumRoundsScreen>(Harness.Top);
            for (int i = 0; i < roundsLine; i++)
                Harness.Press(Keys.Down);
            Harness.Press(Keys.Enter);
            Harness.Run(1);
            return Harness.Manager.GetScreens().OfType<GameplayScreen>().Single();
        }

        /// <summary>One round against the computer, then on to the next when the match goes on.</summary>
        internal static void PlayRound(GameplayScreen screen, Keys hand, RPS computer)
        {
            // Set needs the field declared on GameplayScreen itself, and it must be swapped before
            // the key, so this round's computer hand comes from it.
            Harness.Set(screen, "random", new FixedRandom(computer));
            Harness.Press(hand);
            Harness.Run(1);
            // After a match's last round, Enter is left for the match-over box; otherwise it moves
            // on to the next round.
            if (!Harness.Get<bool>(screen, "MatchOver"))
                Harness.Press(Keys.Enter);
        }

        internal static List<int> Winners(GameplayScreen screen)
        {
            // winner holds 1 for a player win and 2 for a computer win, one entry per decided
            // round.
            return Harness.Get<Rounds>(screen, "curRounds").winner;
        }

        static string MatchResult()
        {
            // 2.5 s let the match-over box appear. The two Enters after reading its message leave
            // it, so the same screen can play another match.
            Harness.Run(2.5);
            Assert.IsType<MessageBoxMatchOver>(Harness.Top);
            string result = Harness.Get<string>(Harness.Top, "message");
            Harness.Press(Keys.Enter);
            Harness.Press(Keys.Enter);
            Harness.Run(1);
            return result;
        }

        [Fact]
        public void SinglePlayerMatchEndsOnAMajorityAndAnotherCanFollow()
        {
            GameplayScreen screen = FromMainMenu(0, 1);
            Assert.Equal(3, Harness.Get<Rounds>(screen, "curRounds").NumberRounds);

            PlayRound(screen, Keys.R, RPS.Scissors);
            PlayRound(screen, Keys.P, RPS.Rock);
            Assert.Equal("You Win", MatchResult());
            // The winner list is empty once the next match begins.
            Assert.Empty(Winners(screen));

            // Paper beats R (2), R against Rock draws and is not listed, and S beats Paper (1),
            // giving {2, 1}. S then loses to Rock, giving the computer its second win.
            PlayRound(screen, Keys.R, RPS.Paper);
            PlayRound(screen, Keys.R, RPS.Rock);
            PlayRound(screen, Keys.S, RPS.Paper);
            Assert.Equal(new[] { 2, 1 }, Winners(screen));
            PlayRound(screen, Keys.S, RPS.Rock);
            Assert.Equal("Computer Wins", MatchResult());
        }

        [Fact]
        public void EachHandBeatsTheOneItShouldAndDrawsAreNotScored()
        {
            GameplayScreen screen = FromMainMenu(0, 3);
            // Each tuple holds the player's key, the computer's hand and the expected winner code,
            // with 0 for a draw.
            var rounds = new[]
            {
                Tuple.Create(Keys.R, RPS.Scissors, 1), Tuple.Create(Keys.P, RPS.Rock, 1), Tuple.Create(Keys.S, RPS.Paper, 1),
                Tuple.Create(Keys.R, RPS.Paper, 2), Tuple.Create(Keys.P, RPS.Scissors, 2), Tuple.Create(Keys.S, RPS.Rock, 2),
                Tuple.Create(Keys.R, RPS.Rock, 0), Tuple.Create(Keys.P, RPS.Paper, 0), Tuple.Create(Keys.S, RPS.Scissors, 0),
            };
            List<int> expected = new List<int>();
            foreach (var round in rounds)
            {
                PlayRound(screen, round.Item1, round.Item2);
                // Draws add nothing to the winner list, yet history records all nine rounds.
                if (round.Item3 != 0)
                    expected.Add(round.Item3);
                Assert.Equal(expected, Winners(screen));
            }
            Assert.Equal(9, Harness.Get<Rounds>(screen, "curRounds").history.Count);
        }

        [Fact]
        public void RoundPickerComesBackUntilACountIsChosen()
        {
            Harness.MainMenu(0);
            Harness.Run(2);
            // Escape leaves the round picker, but 1.5 s later it is on top again, since no count
            // was chosen.
            Harness.Press(Keys.Escape);
            Harness.Run(1.5);
            Assert.IsType<NumRoundsScreen>(Harness.Top);
        }

        [Fact]
        public void PauseResumesOrQuitsToTheMainMenuAfterConfirming()
        {
            GameplayScreen screen = FromMainMenu(0, 0);
            Harness.Press(Keys.Escape);
            Assert.IsType<PauseMenuScreen>(Harness.Top);
            // Enter on the pause menu's first entry resumes the same GameplayScreen.
            Harness.Press(Keys.Enter);
            Harness.Run(1);
            Assert.Same(screen, Harness.Top);

            // The second pause entry asks for confirmation, and accepting it leads back to the
            // main menu.
            Harness.Press(Keys.Escape, Keys.Down, Keys.Enter);
            Assert.IsType<MessageBoxScreen>(Harness.Top);
            Harness.Press(Keys.Enter);
            Harness.Run(2);
            Assert.IsType<MainMenuScreen>(Harness.Top);
        }

        /// <summary>
        /// No pads here: the controlling player takes Player 1, the keyboard reaches Player 1's hand,
        /// and Player 2 waits for a pad to press X.
        /// </summary>
        [Fact]
        public void LocalMatchGivesTheControllingPlayerPlayerOne()
        {
            GameplayScreen screen = FromMainMenu(1, 0);
            Assert.Equal("Alice", Harness.Get<string>(screen, "Player1Tag"));
            Assert.True(Harness.Get<bool>(screen, "selectP1"));
            Assert.False(Harness.Get<bool>(screen, "selectP2"));

            // P picks Paper for Player 1; Player 2 has not picked, so the round stays open.
            Harness.Press(Keys.P);
            Assert.Equal(RPS.Paper, Harness.Get<RPS>(screen, "Player1"));
            Assert.False(Harness.Get<bool>(screen, "Player2Picked"));
            Assert.False(Harness.Get<bool>(screen, "RoundOver"));
        }

        /// <summary>A match chosen on pad Two gives pad Two's hand to Player 1, not pad One's.</summary>
        [Fact]
        public void LocalMatchStartedFromPadTwoTakesPlayerOnesHandFromPadTwo()
        {
            Harness.MainMenu(-1);
            // Down moves to the local match and pad Two's A chooses it, so pad Two controls the
            // match and Player 1 is named Bob.
            Harness.Press(Keys.Down);
            Harness.Top.HandleInput(Harness.Pad(PlayerIndex.Two, Buttons.A));
            Harness.Run(2);
            Harness.Top.HandleInput(Harness.Pad(PlayerIndex.Two, Buttons.A));
            Harness.Run(1);
            GameplayScreen screen = Harness.Manager.GetScreens().OfType<GameplayScreen>().Single();
            Assert.Equal("Bob", Harness.Get<string>(screen, "Player1Tag"));

            // Pad One's Y changes nothing, while pad Two's Y sets Paper.
            screen.HandleInput(Harness.Pad(PlayerIndex.One, Buttons.Y));
            Assert.Equal(RPS.Null, Harness.Get<RPS>(screen, "Player1"));
            screen.HandleInput(Harness.Pad(PlayerIndex.Two, Buttons.Y));
            Assert.Equal(RPS.Paper, Harness.Get<RPS>(screen, "Player1"));
        }
    }
}
