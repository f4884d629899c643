/*
 * Starts the game at 1280 by 720 with a screen manager and gamer services as components, and puts
 * the background and main menu on the screen stack before the first frame. RandomBetween is a
 * shared helper for random floats within a range.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// The game: the graphics device, the screen manager and the gamer services, starting on the main menu.
    /// </summary>
    public class RPS_SuperXtremeHDRemixGame : Game
    {
        /// <summary>
        /// One static generator is shared by every RandomBetween call.
        /// </summary>
        static Random random = new Random();

        GraphicsDeviceManager graphics;

        public RPS_SuperXtremeHDRemixGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            ScreenManager screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            Components.Add(new GamerServicesComponent(this));

            // Added first so it sits at the bottom of the stack; ScreenManager draws bottom to
            // top, so the menu appears over it.
            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new MainMenuScreen(new Rounds()), null);
        }

        public static float RandomBetween(float min, float max)
        {
            // NextDouble is below 1, so max is never reached: RandomBetween(2, 5) with 0.5 gives 2
            // + 0.5 × 3 = 3.5.
            return min + (float)random.NextDouble() * (max - min);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clearing before base.Draw lets the screen manager component draw over a black frame.
            graphics.GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }

        static void Main()
        {
            using (RPS_SuperXtremeHDRemixGame game = new RPS_SuperXtremeHDRemixGame())
                game.Run();
        }
    }
}
