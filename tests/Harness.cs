/*
 * Drives one shared game through its ScreenManager without a real game loop. Start builds the game
 * on first use and clears every screen. The input helpers build InputState values for the top
 * screen, and Run and Frame advance a clock kept in a static field. Press hands each key to Top
 * and then runs frames, so every key lands on whatever screen the last one led to. Get and Set
 * reach private fields by reflection, so tests can read results and swap collaborators.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RPS_SuperXtremeHDRemix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RPS_SuperXtremeHDRemix.Tests
{
    /// <summary>
    /// One game for all tests, under Xvfb. Time is stepped by hand, and key and pad presses go to the
    /// screen that has the focus, as the ScreenManager hands them on.
    /// </summary>
    public class Harness
    {
        /// <summary>
        /// The game, manager and clock live across every test in the run; only the screen list is
        /// reset by Start.
        /// </summary>
        static RPS_SuperXtremeHDRemixGame game;
        internal static ScreenManager Manager;
        static TimeSpan total;

        /// <summary>The screens the game itself opened with.</summary>
        internal static GameScreen[] FirstScreens;

        internal static void Start()
        {
            if (game == null)
            {
                // Both variables are set before the game is constructed; later tests expect the
                // names Alice and Bob from this list.
                Environment.SetEnvironmentVariable("RPS_GAMERTAGS", "Alice,Bob");
                Environment.SetEnvironmentVariable("RPS_SYSTEMLINK_PORT", "31999");
                game = new RPS_SuperXtremeHDRemixGame();
                // One frame sets the game up, so the manager exists and holds its opening screens
                // before FirstScreens copies them.
                game.RunOneFrame();
                Manager = game.Components.OfType<ScreenManager>().Single();
                FirstScreens = Manager.GetScreens();
                game.Exiting += delegate { exited = true; };
            }
            // GetScreens returns an array, so removing screens inside this loop does not disturb
            // it; every test starts from an empty screen list.
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
        }

        static bool exited;

        /// <summary>Whether the game was told to exit: the next frame raises its Exiting event.</summary>
        internal static bool ExitRequested()
        {
            // The flag is cleared first, so only an Exiting raised during this one frame counts.
            exited = false;
            game.RunOneFrame();
            return exited;
        }

        /// <summary>A new main menu, with the entry at that line chosen (-1: none).</summary>
        internal static void MainMenu(int line)
        {
            Start();
            Manager.AddScreen(new MainMenuScreen(new Rounds()), null);
            Run(1);
            if (line < 0)
                return;
            for (int i = 0; i < line; i++)
                Press(Microsoft.Xna.Framework.Input.Keys.Down);
            Press(Microsoft.Xna.Framework.Input.Keys.Enter);
        }

        internal static GameTime Frame(double seconds)
        {
            TimeSpan elapsed = TimeSpan.FromSeconds(seconds);
            // Every caller shares this total, including Draw with zero seconds, which leaves it
            // unchanged.
            total += elapsed;
            return new GameTime(total, elapsed);
        }

        /// <summary>Steps every game component, the screens and any network session among them.</summary>
        internal static void Run(double seconds)
        {
            // Frames are 0.05 s each, and a partial step rounds up: Run(0.12) steps at t = 0, 0.05
            // and 0.1, three frames. Zero or a negative value runs none.
            for (double t = 0; t < seconds; t += 0.05)
            {
                GameTime gameTime = Frame(0.05);
                // The components are copied with ToArray, so a component added during an update,
                // such as a network session component, does not break the enumeration.
                foreach (IUpdateable component in game.Components.OfType<IUpdateable>().ToArray())
                    component.Update(gameTime);
            }
        }

        internal static GameScreen Top
        {
            // Screens that are transitioning off or hidden are skipped, and Last throws if no
            // screen qualifies.
            get { return Manager.GetScreens().Last(s => s.ScreenState == ScreenState.TransitionOn || s.ScreenState == ScreenState.Active); }
        }

        internal static InputState KeysDown(params Keys[] keys)
        {
            InputState input = new InputState();
            // Every player slot gets the same keys, so a screen listening to any controlling
            // player sees them.
            for (int i = 0; i < InputState.MaxInputs; i++)
                input.CurrentKeyboardStates[i] = new KeyboardState(keys);
            return input;
        }

        internal static InputState Pad(PlayerIndex player, params Buttons[] buttons)
        {
            InputState input = new InputState();
            // Only this player's slot holds the buttons; sticks and triggers are zero.
            input.CurrentGamePadStates[(int)player] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            return input;
        }

        /// <summary>Presses and lets go, one frame apart, on the screen with the focus.</summary>
        internal static void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Top.HandleInput(KeysDown(key));
                // The 0.2 s between keys lets transitions run, so the next key reaches the new top
                // screen.
                Run(0.2);
            }
        }

        internal static void Set(object target, string field, object value)
        {
            // Only the runtime type's own non-public fields are searched; an inherited field is
            // not found, GetField returns null, and this line throws.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        internal static T Get<T>(object target, string field)
        {
            Type type = target.GetType();
            FieldInfo info = null;
            // Walks up the base types until the field appears; if none declares it, type becomes
            // null and the next GetField throws. The cast must match the field's exact type.
            while (info == null)
            {
                info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                type = type.BaseType;
            }
            return (T)info.GetValue(target);
        }
    }

    public class StartTests
    {
        [Fact]
        public void ExitAsksFirstAndQuitsOnlyOnAccept()
        {
            // Escape opens the confirmation and a second Escape cancels it without exiting;
            // choosing the entry reached by Up from the first and accepting it requests exit.
            Harness.MainMenu(-1);
            Harness.Press(Keys.Escape);
            Assert.IsType<MessageBoxScreen>(Harness.Top);
            Harness.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(Harness.Top);
            Assert.False(Harness.ExitRequested());

            Harness.Press(Keys.Up, Keys.Enter);
            Assert.IsType<MessageBoxScreen>(Harness.Top);
            Harness.Press(Keys.Enter);
            Assert.True(Harness.ExitRequested());
        }

        [Fact]
        public void GameOpensOnTheMainMenu()
        {
            Harness.Start();
            Assert.IsType<BackgroundScreen>(Harness.FirstScreens[0]);
            Assert.IsType<MainMenuScreen>(Harness.FirstScreens[1]);
            // Start removed every screen, so the captured main menu is added again to check that
            // it reaches Active.
            Harness.Manager.AddScreen(Harness.FirstScreens[1], null);
            Harness.Run(1);
            Assert.Equal(ScreenState.Active, Harness.Top.ScreenState);
            Assert.True(Harness.Top.IsActive);
        }
    }
}
