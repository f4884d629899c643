/*
 * Stretches one texture over the whole viewport, loaded through a ContentManager of its own so
 * that unloading frees only what this screen loaded. It fades in and out over half a second by
 * darkening the texture's colour, not its alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RPS_SuperXtremeHDRemix
{
    /// <summary>
    /// Sits behind the menus and the lobby, filling the screen with a background picture.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // The manager is made once and kept, so a second LoadContent reuses it, and
            // UnloadContent frees everything it loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Background1");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>Never covered: the menus on top of it are drawn over it.</summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false keeps the base class on its fade-on path, so the screen reaches Active
            // and stays there instead of fading to Hidden under the menus.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // The fade scales the RGB tint: TransitionPosition 0.5 gives 127, a half-dark picture,
            // and 1 gives 0, which is black.
            byte fade = TransitionAlpha;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, viewport.Width, viewport.Height),
                                           new Color(fade, fade, fade));
            ScreenManager.SpriteBatch.End();
        }
    }
}
