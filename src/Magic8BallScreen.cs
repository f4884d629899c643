/*
 * Runs a fortune-telling screen with animated smoke and spinning swirl layers behind a full-screen
 * image, plus a two-entry menu to ask a question or go back. Selecting the ask entry picks a
 * random index into responses, sets playerChosen, sets cTimer to 2.5 seconds and pushes a
 * LoadingEightBall screen on top. Update counts cTimer down, and Draw shows the chosen response
 * only once cTimer is below zero. The state shared across these steps is index, playerChosen and
 * cTimer; the handler writes them, Update changes cTimer and Draw reads all three.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

#endregion

namespace RPS_SuperXtremeHDRemix
{

    class Magic8BallScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Stays false until the first question is asked; Draw shows no response text before then.
        /// </summary>
        public bool playerChosen;
        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D smokescreen1;
        Texture2D smokescreen2;
        Texture2D smokescreen3;
        Texture2D swirl;
        /// <summary>
        /// One shared position given to both menu entries.
        /// </summary>
        Vector2 BPos = new Vector2(70f, -10f);
        MenuEntry startMenuEntry;
        MenuEntry exitMenuEntry;
        /// <summary>
        /// Seconds accumulated by Draw, not Update, that drive the smoke animation.
        /// </summary>
        float timecounter;
        /// <summary>
        /// The 20 answers; randomNumber(0, 20) returns 0 to 19, so every entry can be chosen and
        /// none is out of range.
        /// </summary>
        string[] responses = new string[] {"Ask again soon",
				     "Possibly","Absolutely",
				     "Definitely!","Umm, maybe?",
				     "Yep","No way!", "Are you kidding me?",
				     "Definitely not!", "Don't bother me now",
				     "Buy Cold War Commander!",
				     "Bailout Extreme, coming soon!",
                        "Nope","Not likely","Never",
                            "Of Course", "Only if you're good",
                            "I'm not feeling it", "If that's what you're into",
                            "Ask a less stupid question"
				    };
        int index;
        SpriteFont gameFont;
        /// <summary>
        /// Delay before the answer appears; it is set to 2.5 when a question is asked and goes down
        /// by the frame time in Update.
        /// </summary>
        float cTimer;

        #endregion

        public override void LoadContent()
        {
            if (content == null) {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            backgroundTexture = content.Load<Texture2D>("crystalballmerge1");
            gameFont = content.Load<SpriteFont>("gamefont");

            smokescreen1 = content.Load<Texture2D>("SmokeScreen1");
            smokescreen2 = content.Load<Texture2D>("SmokeScreen2");
            smokescreen3 = content.Load<Texture2D>("SmokeScreen3");
            swirl = content.Load<Texture2D>("swirl");

            // Gives the screen manager the track stored in magicmusic as its next song.
            ScreenManager.nextgamesong = ScreenManager.magicmusic;
            
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // cTimer keeps falling below zero after the answer appears; Draw only checks whether
            // it is negative.
            cTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // false is always passed for coveredByOtherScreen, so the base update treats this
            // screen as uncovered even while LoadingEightBall sits on top.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        #region Draw
        public override void Draw(GameTime gameTime)
        {
            // Clears only the colour target to black before the smoke is drawn with alpha
            // blending.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);
            SpriteBatch Sprite = this.ScreenManager.SpriteBatch;
            Viewport view = this.ScreenManager.GraphicsDevice.Viewport;
            #region Tertiary
            Rectangle BGfill;

            BGfill = new Rectangle(0, 0, view.Width, view.Height);
            byte fade = TransitionAlpha;
            timecounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
            float rotationcounter = (float)gameTime.TotalGameTime.TotalSeconds * 0.75f;
            // Each motion value maps a sine or cosine into the range 0 to 1; the divisors 0.8, 1.9
            // and 2.6 give cycles of about 5.0, 11.9 and 16.3 seconds, so the three layers drift
            // out of step.
            float motionmovement = 0.5f * (float)Math.Sin(timecounter / 0.8f) + 0.5f;
            float motionmovement1 = 0.5f * (float)Math.Cos(timecounter / 1.9f) + 0.5f;
            float motionmovement2 = 0.5f * (float)Math.Sin(timecounter / 2.6f) + 0.5f;
            // The product of two 0..1 values times 1.5 gives a tint from 0 to 1.5 that changes one
            // colour channel of a smoke layer.
            float fademovement = motionmovement * motionmovement1 * 1.5f;
            float fademovement1 = motionmovement * motionmovement1 * 1.5f;
            float fademovement2 = motionmovement * motionmovement1 * 1.5f;
            Sprite.Begin(SpriteBlendMode.AlphaBlend);
            // Each smoke texture is centred on its origin, scaled by 1.5 and moved off the screen
            // centre by up to 200 by 150 pixels, while its alpha follows one motion value.
            Sprite.Draw(smokescreen1, new Vector2(view.Width / 2 + motionmovement * 200, view.Height / 2 + motionmovement1 * 150), null,
                            new Color(fademovement, 1f, 1f, motionmovement), 0f, new Vector2(smokescreen1.Width / 2, smokescreen1.Height / 2),
                                new Vector2(1.5f,1.5f), SpriteEffects.None, 0f);
            Sprite.Draw(smokescreen2, new Vector2(view.Width / 2 - motionmovement1 * 150, view.Height / 2 - motionmovement2 * 200), null,
                new Color(1f, fademovement1, 1f, motionmovement1), 0f, new Vector2(smokescreen2.Width / 2, smokescreen2.Height / 2),
                    new Vector2(1.5f, 1.5f), SpriteEffects.None, 0f);
            Sprite.Draw(smokescreen3, new Vector2(view.Width / 2 + motionmovement2 * 75, view.Height / 2 + motionmovement1 * 60), null,
                            new Color(1f, 1f, fademovement2, motionmovement2), 0f, new Vector2(smokescreen3.Width / 2, smokescreen3.Height / 2),
                                new Vector2(1.5f, 1.5f), SpriteEffects.None, 0f);
            Sprite.End();

            // The default Begin uses alpha blending, so the swirl copies and the background mix
            // with the smoke already drawn.
            Sprite.Begin();
            // Four copies of the swirl are drawn, each bigger, brighter and faster than the last:
            // speeds of 0.25, 0.5, 0.75 and 1 times rotationcounter, scales from 0.84 to 1.08. The
            // angle comes from total game time, so it carries on from whenever the game started.
            Sprite.Draw(swirl, new Vector2(view.Width / 2, view.Height / 2), null,
                new Color(0.25f, 0.25f, 0.25f, 0.25f), rotationcounter * 0.25f, new Vector2(swirl.Width / 2, swirl.Height / 2), 0.84f, SpriteEffects.None, 0f);
            Sprite.Draw(swirl, new Vector2(view.Width / 2, view.Height / 2), null,
                new Color(0.50f, 0.50f, 0.50f, 0.50f), rotationcounter * 0.50f, new Vector2(swirl.Width / 2, swirl.Height / 2), 0.92f, SpriteEffects.None, 0f);
            Sprite.Draw(swirl, new Vector2(view.Width / 2, view.Height / 2), null,
                new Color(0.75f, 0.75f, 0.75f, 0.75f), rotationcounter * 0.75f, new Vector2(swirl.Width / 2, swirl.Height / 2), 1.0f, SpriteEffects.None, 0f);
            Sprite.Draw(swirl, new Vector2(view.Width / 2, view.Height / 2), null,
                Color.White , rotationcounter, new Vector2(swirl.Width / 2, swirl.Height / 2), 1.08f, SpriteEffects.None, 0f);
            // The background is drawn last in this batch, so it lies over the smoke and swirls
            // except where the texture itself is transparent.
            Sprite.Draw(backgroundTexture, BGfill, new Color(fade, fade, fade));

            Sprite.End();
            #endregion
            // The answer shows only after a question has been asked and its 2.5-second delay has
            // run out.
            if ((cTimer < 0) && playerChosen)
            {
                // Half the measured size is subtracted from the viewport centre so the text is
                // centred; a 300 by 40 pixel string on a 1280 by 720 viewport starts at (490,
                // 340).
                Vector2 size = gameFont.MeasureString(responses[index]);

                Sprite.Begin();
                Sprite.DrawString(gameFont, responses[index],
                    new Vector2(view.Width / 2 - size.X / 2, view.Height / 2 - size.Y / 2), Color.YellowGreen);
                Sprite.End();
            }
            // Draw the menu entries in this screen.
            base.Draw(gameTime);
        }
        #endregion
        public Magic8BallScreen()
            : base("")
        {
            // Coming on takes half a second and leaving takes one second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);

            startMenuEntry = new MenuEntry("Ask a yes or no question!" , Color.Red, Color.White, BPos);
            exitMenuEntry = new MenuEntry("Back", Color.Red, Color.White, BPos);

            startMenuEntry.Selected += startMenuEntrySelected;
            exitMenuEntry.Selected += exitMenuEntrySelected;

            MenuEntries.Add(startMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            // Sets both entry labels again to the texts the constructor gave them.
            FillInButtons();
            

        }
        void FillInButtons()
        {
             startMenuEntry.Text = "Ask a yes or no question!";
             exitMenuEntry.Text = "Back";

        }
        void startMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
           int numberOfChoices= responses.Count();
            // A new question replaces index and restarts the 2.5-second delay, so the previous
            // answer disappears until the delay has passed again.
            index = randomNumber(0, numberOfChoices);
            playerChosen = true;
            cTimer = 2.5f;
            
            // LoadingEightBall is added on top of this screen with the pad that made the choice.
            this.ScreenManager.AddScreen(new LoadingEightBall(), e.PlayerIndex);
        }

        int randomNumber(int min, int max)
        {
            // A new Random is created on every call, and Next's upper bound is exclusive.
            Random r = new Random();
            return r.Next(min, max);
        }
        
        void exitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // Stops the vibration on the choosing pad before leaving for the main menu.
            GamePad.SetVibration(e.PlayerIndex, 0.0f, 0.0f);
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
                               new MainMenuScreen(new Rounds()));

        }

    }
}
