/*
 * Shows the first full-screen promotional image when the trial ends and lets the controlling pad
 * buy the game, move on to the second promotional screen, or be returned to the main menu once the
 * game leaves trial mode. Update and HandleInput share the aTimer field and the control pad index:
 * opening the marketplace guide keeps refilling the timer, and once the guide has been closed for
 * half a second with the game unlocked, Update replaces this screen with the main menu.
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
    
    class EndTrialScreen1 : MenuScreen {
        #region Fields
        
        ContentManager content;
        Texture2D backgroundTexture;
        /// <summary>
        /// Seconds left before Update may leave for the main menu; starts at zero and is refilled
        /// to 0.5 on every frame the guide is open.
        /// </summary>
        float aTimer;
        /// <summary>
        /// Index of the pad that reached this screen; it is the only pad HandleInput reads.
        /// </summary>
        public PlayerIndex control;
        #endregion
        
        public override void LoadContent()
        {
            if (content == null) {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            // The promotional image is loaded through this screen's own content manager, so
            // UnloadContent releases it together with this screen.
            backgroundTexture = content.Load<Texture2D>("promo1");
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
            // TransitionAlpha is used as a grey level for all three colour channels, so the image
            // fades in from black: at 128 it is drawn at about half brightness.
            byte fade = TransitionAlpha;
            // Blending is off, so the image is drawn fully opaque and covers whatever was drawn
            // before it.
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
            // Example: the guide closes with aTimer at 0.5; at about 0.0167 seconds per frame it
            // drops below zero roughly 30 frames later. If the game is already unlocked when the
            // screen opens, the first frame's 0 minus the frame time is already negative.
            aTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            if ((aTimer < 0) && (!Guide.IsTrialMode))
            {
                LoadingScreen.Load(ScreenManager, true, control,
                                   new MainMenuScreen(new Rounds()));
            }
            
            // The base class is always told this screen is uncovered, whatever
            // coveredByOtherScreen says.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public EndTrialScreen1(PlayerIndex controller)
            : base("")
        {

            control = controller;
        }
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            GamePadState pad = input.CurrentGamePadStates[(int)control];

            // Only X leads to the purchase; because of the else-if, A is ignored on any frame
            // where X is also down.
            bool enter = pad.IsButtonDown(Buttons.X);
            bool escape = pad.IsButtonDown(Buttons.A);

            if (enter)
                {
                        SignedInGamer gamer = Gamer.SignedInGamers[control];
                    // A purchase needs a signed-in gamer on this pad who is on Xbox LIVE and not a
                    // guest; otherwise pressing X does nothing.
                    if ((gamer != null) && gamer.IsSignedInToLive && !gamer.IsGuest)
                    {
                        // Check the gamer has privileges to make purchases
                        if (gamer.Privileges.AllowPurchaseContent)
                        {
                            // Any exception from opening the marketplace is swallowed, so the
                            // screen stays as it is and the player can try again.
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
                    // A moves to the second promotional screen and keeps the same controlling pad.
                    LoadingScreen.Load(ScreenManager, false, control, new EndTrialScreen2(control));
                }
        }
    }
}
