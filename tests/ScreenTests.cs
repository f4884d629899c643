/*
 * Checks the screens outside a match. The Magic 8 Ball flow is checked by reading back the drawn
 * frame. The trial flow runs from three finished matches through the end-of-trial screens.
 * Marketplace visits are counted from Trace output while a single input is handled. The shared
 * signed-in gamer and Guide.SimulateTrialMode are changed inside try blocks and restored in
 * finally, because other tests rely on their usual values.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RPS_SuperXtremeHDRemix.Tests
{
    public class Magic8BallTests
    {
        /// <summary>Draws a frame and counts the pixels in the answer's colour.</summary>
        static int AnswerPixels()
        {
            GraphicsDevice device = Harness.Manager.GraphicsDevice;
            // Frame(0) draws without moving the clock, so drawing does not shift any timed state.
            Harness.Manager.Draw(Harness.Frame(0));
            Color[] pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
            device.GetBackBufferData(pixels);
            // Only exact YellowGreen pixels count, so blended edges add nothing.
            return pixels.Count(pixel => pixel == Color.YellowGreen);
        }

        [Fact]
        public void AnswerShowsAfterTheDelayAndBothWaysBackReachTheMainMenu()
        {
            Harness.MainMenu(4);
            Harness.Run(1);
            Assert.IsType<Magic8BallScreen>(Harness.Top);

            Harness.Press(Keys.Enter);
            Assert.IsType<LoadingEightBall>(Harness.Top);
            // After two seconds the loading screen still shows no answer; by 2.5 s the answer
            // screen is back on top and answer pixels appear.
            Harness.Run(2);
            Assert.Equal(0, AnswerPixels());
            Harness.Run(0.5);
            Assert.IsType<Magic8BallScreen>(Harness.Top);
            Assert.NotEqual(0, AnswerPixels());

            // Escape is one way back to the main menu; the other, below, goes through the second
            // entry.
            Harness.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(Harness.Top);

            Harness.Press(Keys.Enter);
            Harness.Run(1);
            Harness.Press(Keys.Down, Keys.Enter);
            Harness.Run(2);
            Assert.IsType<MainMenuScreen>(Harness.Top);
            // The second way back also removes the 8 Ball screen from the list.
            Assert.Empty(Harness.Manager.GetScreens().OfType<Magic8BallScreen>());
        }
    }

    public class TrialTests
    {
        [Fact]
        public void ThirdFinishedMatchEndsTheTrial()
        {
            GameplayScreen screen = MatchTests.FromMainMenu(0, 0);
            for (int match = 0; match < 3; match++)
            {
                MatchTests.PlayRound(screen, Keys.R, RPS.Scissors);
                Harness.Run(2.5);
                // Only the first two matches show a box to dismiss; the third leads to the first
                // end-of-trial screen.
                if (match < 2)
                {
                    Assert.IsType<MessageBoxMatchOver>(Harness.Top);
                    Harness.Press(Keys.Enter, Keys.Enter);
                    Harness.Run(1);
                }
            }
            Harness.Run(1);
            Assert.IsType<EndTrialScreen1>(Harness.Top);
        }

        static int MarketplaceVisits(PlayerIndex player)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // The listener is attached only around the one HandleInput, so no other trace output
            // is counted.
            Trace.Listeners.Add(listener);
            Harness.Top.HandleInput(Harness.Pad(player, Buttons.X));
            Trace.Listeners.Remove(listener);
            // Counts the log lines that mention Marketplace, one per visit.
            return log.ToString().Split('\n').Count(line => line.Contains("Marketplace"));
        }

        [Fact]
        public void MarketplaceOnlyForAnEligibleGamerAndATakesThePlayerThroughTheScreens()
        {
            Harness.Start();
            Harness.Manager.AddScreen(new EndTrialScreen1(PlayerIndex.One), PlayerIndex.One);
            Harness.Run(1);
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];

            Assert.Equal(1, MarketplaceVisits(PlayerIndex.One));
            // X from a player other than the screen's own is ignored.
            Assert.Equal(0, MarketplaceVisits(PlayerIndex.Three));
            try
            {
                // Being a guest, being signed out of Live and lacking the purchase privilege each
                // block the visit on their own, tried one at a time.
                gamer.IsGuest = true;
                Assert.Equal(0, MarketplaceVisits(PlayerIndex.One));
                gamer.IsGuest = false;
                gamer.IsSignedInToLive = false;
                Assert.Equal(0, MarketplaceVisits(PlayerIndex.One));
                gamer.IsSignedInToLive = true;
                gamer.Privileges.AllowPurchaseContent = false;
                Assert.Equal(0, MarketplaceVisits(PlayerIndex.One));
            }
            finally
            {
                // Later tests share this gamer, so its flags are reset on every path.
                gamer.IsGuest = false;
                gamer.IsSignedInToLive = true;
                gamer.Privileges.AllowPurchaseContent = true;
            }

            // A moves from each end-of-trial screen to the next, and on the third it asks the game
            // to exit.
            Harness.Top.HandleInput(Harness.Pad(PlayerIndex.One, Buttons.A));
            Harness.Run(2);
            Assert.IsType<EndTrialScreen2>(Harness.Top);
            Assert.Equal(1, MarketplaceVisits(PlayerIndex.One));
            Harness.Top.HandleInput(Harness.Pad(PlayerIndex.One, Buttons.A));
            Harness.Run(2);
            Assert.IsType<EndTrialScreen3>(Harness.Top);
            Assert.False(Harness.ExitRequested());
            Harness.Top.HandleInput(Harness.Pad(PlayerIndex.One, Buttons.A));
            Assert.True(Harness.ExitRequested());
        }

        [Fact]
        public void UnlockedGameLeavesTheTrialScreensForTheMainMenu()
        {
            Harness.Start();
            Harness.Manager.AddScreen(new EndTrialScreen1(PlayerIndex.One), PlayerIndex.One);
            Harness.Run(1);
            Assert.IsType<EndTrialScreen1>(Harness.Top);
            try
            {
                // Once the trial ends, the trial screens give way to the main menu within two
                // seconds.
                Guide.SimulateTrialMode = false;
                Harness.Run(2);
                Assert.IsType<MainMenuScreen>(Harness.Top);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
