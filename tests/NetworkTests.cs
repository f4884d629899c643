/*
 * Runs both sides of a SystemLink match inside one process. The harness's game hosts, while a
 * second GameplayScreen on the joined client session is updated by hand in RunNetwork alongside
 * the host's frames. Joining runs on a worker task so the host keeps updating and can answer. The
 * main test goes through lobby, readiness, round count, two rounds, match over, the return to the
 * lobby and the host leaving, checking that both sides agree. The others check the message for
 * each failure and the error screens that failed find, create and join show.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace RPS_SuperXtremeHDRemix.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Runs frames, with a little real time for the loopback connection between them. The other copy's
        /// match, if given, is updated as the top screen of its own machine.
        /// </summary>
        static void RunNetwork(double seconds, GameplayScreen otherCopy = null)
        {
            // Each 0.05 s step moves the shared clock once for the harness and once more for the
            // other copy, since both call Frame.
            for (double t = 0; t < seconds; t += 0.05)
            {
                // The short sleep gives the loopback connection real time to deliver packets
                // between frames.
                Thread.Sleep(2);
                Harness.Run(0.05);
                if (otherCopy != null)
                    otherCopy.Update(Harness.Frame(0.05), false, false);
            }
        }

        /// <summary>Joins the session hosted here, the way the main menu does, while the frames go on.</summary>
        static NetworkSession JoinHere()
        {
            // Join blocks until the host answers, and the host answers only while frames run, so
            // the join runs on a task while this thread keeps stepping.
            Task<NetworkSession> joining = Task.Run(delegate
            {
                // Takes the first session found for one local gamer; an empty result throws inside
                // the task, and Result rethrows it as an AggregateException.
                return NetworkSession.Join(NetworkSession.Find(NetworkSessionType.SystemLink, 1, null)[0]);
            });
            while (!joining.IsCompleted)
                RunNetwork(0.05);
            return joining.Result;
        }

        static void Pick(GameplayScreen screen, Keys hand, GameplayScreen otherCopy)
        {
            // The key goes straight to the given screen, not to Top, so either copy can be driven.
            screen.HandleInput(Harness.KeysDown(hand));
            RunNetwork(0.5, otherCopy);
        }

        [Fact]
        public void HostedSessionIsJoinedAndPlaysAMatchWithTheSameResultOnBothSides()
        {
            Harness.MainMenu(2);
            RunNetwork(1.5);
            Assert.IsType<LobbyScreen>(Harness.Top);

            NetworkSession client = JoinHere();
            // Registers the client session with the same manager, so Harness.Run updates it as
            // well.
            NetworkSessionComponent.Create(Harness.Manager, client);
            RunNetwork(0.5);
            NetworkSession host = Harness.Get<NetworkSession>(Harness.Top, "networkSession");
            try
            {
                Assert.Equal(2, host.AllGamers.Count);
                Assert.Equal(2, client.AllGamers.Count);

                // Enter in the lobby readies only the host; the session stays in Lobby until the
                // client gamer is ready too.
                Harness.Press(Keys.Enter);
                RunNetwork(0.5);
                Assert.Equal(NetworkSessionState.Lobby, host.SessionState);
                client.LocalGamers[0].IsReady = true;
                RunNetwork(2);
                Assert.Equal(NetworkSessionState.Playing, client.SessionState);

                GameplayScreen hostScreen = Harness.Manager.GetScreens().OfType<GameplayScreen>().Single();
                // LoadContent is called directly because this screen is never added to the
                // manager.
                GameplayScreen clientScreen = new GameplayScreen(client, false, false);
                clientScreen.ScreenManager = Harness.Manager;
                clientScreen.LoadContent();
                RunNetwork(1.5, clientScreen);
                Assert.IsType<NumRoundsScreen>(Harness.Top);
                // drawwait holds on the client while the host picks the round count.
                Assert.True(Harness.Get<bool>(clientScreen, "drawwait"));

                Harness.Press(Keys.Down, Keys.Enter);
                RunNetwork(1, clientScreen);
                Assert.False(Harness.Get<bool>(clientScreen, "drawwait"));
                Assert.Equal(3, Harness.Get<Rounds>(clientScreen, "curRounds").NumberRounds);

                Pick(hostScreen, Keys.R, clientScreen);
                Pick(clientScreen, Keys.S, clientScreen);
                // Each copy records its own wins as 1: the host's Rock beats the client's
                // Scissors, so the host lists 1 and the client lists 2.
                Assert.Equal(new[] { 1 }, MatchTests.Winners(hostScreen));
                Assert.Equal(new[] { 2 }, MatchTests.Winners(clientScreen));

                RunNetwork(1, clientScreen);
                hostScreen.HandleInput(Harness.KeysDown(Keys.Enter));
                clientScreen.HandleInput(Harness.KeysDown(Keys.Enter));
                RunNetwork(1, clientScreen);
                Pick(hostScreen, Keys.P, clientScreen);
                Pick(clientScreen, Keys.R, clientScreen);
                // Paper beats Rock, and the host's second win ends the three-round match on both
                // sides.
                Assert.Equal(new[] { 1, 1 }, MatchTests.Winners(hostScreen));
                Assert.Equal(new[] { 2, 2 }, MatchTests.Winners(clientScreen));

                RunNetwork(2.5, clientScreen);
                // Both copies use the harness manager, so both match-over boxes appear there.
                Assert.Equal(2, Harness.Manager.GetScreens().OfType<MessageBoxMatchOver>().Count());

                // The host takes both copies back to the lobby from the pause menu.
                foreach (MessageBoxMatchOver box in Harness.Manager.GetScreens().OfType<MessageBoxMatchOver>())
                    Harness.Manager.RemoveScreen(box);
                hostScreen.HandleInput(Harness.KeysDown(Keys.Escape));
                // The second pause entry on the host takes both sessions back to the lobby.
                Harness.Press(Keys.Down, Keys.Enter);
                RunNetwork(2);
                Assert.Equal(NetworkSessionState.Lobby, client.SessionState);
                Assert.IsType<LobbyScreen>(Harness.Top);

                // When the host leaves, the other copy goes back to the main menu with a message.
                host.Dispose();
                // One second of frames after the host's session ends lets the client see it go.
                RunNetwork(1);
                Assert.True(client.IsDisposed);
                Assert.IsType<MessageBoxScreen>(Harness.Top);
            }
            finally
            {
                // Disposing both sessions on every path keeps a failed assertion from leaving them
                // open for later tests.
                host.Dispose();
                client.Dispose();
            }
        }

        static string Message(Exception exception)
        {
            // The message is picked when the screen is built, so no frame is needed.
            return Harness.Get<string>(new NetworkErrorScreen(exception), "message");
        }

        [Fact]
        public void EachNetworkFailureGetsItsOwnMessage()
        {
            // With SimulateTrialMode set, as the finally restores it, a privilege failure reports
            // trial mode; with it cleared, it reports the privilege message.
            Assert.Equal(Resources.ErrorTrialMode, Message(new GamerPrivilegeException("no")));
            Assert.Equal(Resources.ErrorSessionFull,
                Message(new NetworkSessionJoinException("no", NetworkSessionJoinError.SessionFull)));
            Assert.Equal(Resources.ErrorSessionNotFound,
                Message(new NetworkSessionJoinException("no", NetworkSessionJoinError.SessionNotFound)));
            Assert.Equal(Resources.ErrorSessionNotJoinable,
                Message(new NetworkSessionJoinException("no", NetworkSessionJoinError.SessionNotJoinable)));
            Assert.Equal(Resources.ErrorNetworkNotAvailable, Message(new NetworkNotAvailableException("no")));
            Assert.Equal(Resources.ErrorNetwork, Message(new NetworkException("no", null)));
            // Any other exception gets the unknown-error message.
            Assert.Equal(Resources.ErrorUnknown, Message(new InvalidOperationException("no")));
            try
            {
                Guide.SimulateTrialMode = false;
                Assert.Equal(Resources.ErrorGamerPrivilege, Message(new GamerPrivilegeException("no")));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void FailedFindCreateAndJoinShowAnErrorInsteadOfALobby()
        {
            Harness.MainMenu(3);
            Assert.IsType<NetworkErrorScreen>(Harness.Top);
            Assert.Equal(Resources.ErrorSessionNotFound, Harness.Get<string>(Harness.Top, "message"));
            Harness.Press(Keys.Enter);

            // One local gamer and at most two, so a single joiner fills the session.
            NetworkSession host = NetworkSession.Create(NetworkSessionType.SystemLink, 1, 2);
            NetworkSessionComponent.Create(Harness.Manager, host);
            try
            {
                // Up then Enter chooses the hosting entry, which here shows the general network
                // error.
                Harness.Press(Keys.Up, Keys.Enter);
                Assert.Equal(Resources.ErrorNetwork, Harness.Get<string>(Harness.Top, "message"));
                Harness.Press(Keys.Enter);

                using (NetworkSession second = JoinHere())
                {
                    // The second join goes past the two-gamer limit, and the task wraps the join
                    // error in an AggregateException.
                    NetworkSessionJoinException refused = Assert.Throws<AggregateException>(() => JoinHere())
                        .InnerException as NetworkSessionJoinException;
                    Assert.Equal(NetworkSessionJoinError.SessionFull, refused.JoinError);
                }
                RunNetwork(0.5);
                // Once the first joiner is disposed, the host counts only its own gamer again.
                Assert.Single(host.AllGamers);
            }
            finally
            {
                host.Dispose();
            }
        }
    }
}
