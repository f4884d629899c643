/*
 * Shows the second promotional image after the trial, lets the controlling pad open the
 * marketplace, and moves on to the final promotional screen. It works like the first end-of-trial
 * screen: HandleInput reacts only to the stored pad, and Update keeps a short timer that the open
 * guide keeps refilling. Once the guide has been closed for half a second and the game is no
 * longer in trial mode, Update loads the main menu.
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

namespace RPS_SuperXtremeHDRemix {
    
    class EndTrialScreen2 : MenuScreen {
        #region Fields
        
        ContentManager content;
        Texture2D backgroundTexture;
        /// <summary>
        /// Countdown in seconds; it is set back to 0.5 while the guide is showing and shrinks by
        /// the frame time on every update.
        /// </summary>
        float aTimer;
        /// <summary>
        /// Pad index passed in by the previous screen and passed on to the next one.
        /// </summary>
        public PlayerIndex control;
        #endregion
        
        public override void LoadContent()
        {
            if (content == null) {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            // This screen's own content manager holds the image, so UnloadContent frees it without
            // touching other screens' assets.
            backgroundTexture = content.Load<Texture2D>("promo2");
        }
        
        public override void UnloadContent()
        {
            content.Unload();
        }
        
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch Sprite = this.ScreenManager.SpriteBatch;
            Viewport view = this.ScreenManager.GraphicsDevice.Viewport;
            #region Tertiary
            Rectangle BGfill;
            
            BGfill = new Rectangle(0, 0, view.Width, view.Height);
            // The transition value is used as an equal red, green and blue tint, so the image
            // brightens from black to full colour as the screen comes on.
            byte fade = TransitionAlpha;
            // No blending is applied, so the full-viewport image is drawn opaque.
            Sprite.Begin(SpriteBlendMode.None);
            
            Sprite.Draw(backgroundTexture, BGfill, new Color(fade, fade, fade));

            Sprite.End();
            #endregion

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (Guide.IsVisible)
            {
                aTimer = 0.5f;
            }
            aTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Both conditions are needed: the guide must have been closed for at least half a
            // second, and the game must report that it is no longer a trial. While still in trial
            // mode this branch never runs, however long the timer runs down.
            if ((aTimer < 0) && (!Guide.IsTrialMode))
            {
                LoadingScreen.Load(ScreenManager, true, control,
                                   new MainMenuScreen(new Rounds()));
            }
            
            // Passing false means the base update always behaves as if nothing lies on top of this
            // screen.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public EndTrialScreen2(PlayerIndex controller)
            : base("")
        {

            control = controller;
        }
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            GamePadState pad = input.CurrentGamePadStates[(int)control];

            // X is tested first, so pressing X and A together leads only to the purchase path.
            bool enter = pad.IsButtonDown(Buttons.X);
            bool escape = pad.IsButtonDown(Buttons.A);

            if (enter)
                {
                        SignedInGamer gamer = Gamer.SignedInGamers[control];
                    // A null gamer, an offline profile or a guest account skips the purchase path
                    // silently.
                    if ((gamer != null) && gamer.IsSignedInToLive && !gamer.IsGuest)
                    {
                        // Check the gamer has privileges to make purchases
                        if (gamer.Privileges.AllowPurchaseContent)
                        {
                            // If opening the marketplace throws, the exception is discarded and
                            // the screen keeps running.
                            try
                            {
                                Guide.ShowMarketplace( control);
                            }
                            catch
                            {
                            }
                        }
                    }
                    
                }

            else if (escape)
                {
                    // A goes on to the final promotional screen with the same controlling pad.
                    LoadingScreen.Load(ScreenManager, false, control, new EndTrialScreen3(control));
                }
        }
    }
}
