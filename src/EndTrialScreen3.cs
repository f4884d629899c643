/*
 * Shows the last promotional image of the end-of-trial sequence and ends the game when the
 * controlling pad presses A. Unlike the two earlier screens it has no Update override and no
 * timer, so it never returns to the main menu. Only the pad stored in control is read.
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
    
    class EndTrialScreen3 : MenuScreen {
        #region Fields
        
        ContentManager content;
        Texture2D backgroundTexture;
        public PlayerIndex control;
        #endregion
        
        public override void LoadContent()
        {
            if (content == null) {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            // Loaded through a content manager owned by this screen and released in UnloadContent.
            backgroundTexture = content.Load<Texture2D>("crosspromotion");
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
            // TransitionAlpha is used as the grey level, so the image fades from black as the
            // screen comes on.
            byte fade = TransitionAlpha;
            Sprite.Begin(SpriteBlendMode.None);
            
            Sprite.Draw(backgroundTexture, BGfill, new Color(fade, fade, fade));

            Sprite.End();
            #endregion

            base.Draw(gameTime);
        }

        public EndTrialScreen3(PlayerIndex controller)
            : base("")
        {

            control = controller;
        }
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // Input from every other pad is ignored; only the pad index handed down from the
            // earlier screens counts.
            GamePadState pad = input.CurrentGamePadStates[(int)control];

            bool escape = pad.IsButtonDown(Buttons.A);

            if (escape)
            {
                // Pressing A here ends the game rather than going back to a menu.
                this.ScreenManager.Game.Exit();
            }
        }

    }
}
