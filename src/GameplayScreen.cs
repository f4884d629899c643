#region File Description
//-----------------------------------------------------------------------------
// GameplayScreen.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields
	    
        //The random Number generator (uses system timer for starting seed)
        Random random = new Random();


        //The timer used to set the time between bgs, and the time fading between backgrounds
        float BGStay = 15.0f;
        /// <summary>
        /// BGTrans is the length of the fade in seconds, and BG_Alpha is recomputed from it as
        /// BGTrans / 5. As BGTrans falls from 5 to 0, the current background's alpha falls from 1
        /// to 0. For example, 2 seconds into a fade BGTrans is 3 and BG_Alpha is 0.6.
        /// </summary>
        float BGTrans = 5.0f;
        float BG_Alpha = 1.0f;
        /// <summary>
        /// BGTransStart is set once BGStay has run out, and BGTransDone once BGTrans has run out.
        /// The background is swapped only when both are true, and then both are cleared together.
        /// </summary>
        bool BGTransStart;
        bool BGTransDone;

        //control flags for background managment
        int BGindex = 1; //Index for moving BGs
        /// <summary>
        /// Set from BackGrounds.Count in LoadContent, which gives 4 there. It is the bound at which
        /// BGindex wraps back to 0.
        /// </summary>
        int BGTotal;//The total number of BGs, to avoid magic numbers

        /// <summary>
        /// Filled in LoadContent with Background1 to Background4, in that order, at indexes 0 to 3.
        /// The background cycle walks this list.
        /// </summary>
        List<Texture2D> BackGrounds = new List<Texture2D>();//BGs
        //BgTexture holders
        Texture2D curBGTex; //This points to the current bg
        /// <summary>
        /// Draw paints this texture first and full opacity, then curBGTex over it with BG_Alpha.
        /// Lowering BG_Alpha therefore reveals this one underneath.
        /// </summary>
        Texture2D nextBGTex; //This one holds the next bg to be displayed
        
        /// <summary>
        /// All three particle systems are updated at the start of every Update. They are drawn
        /// after the sprite batch has ended in Draw, so they appear above everything else the
        /// screen draws.
        /// </summary>
        ParticleSystem smokeplums;
        ParticleSystemBig bigexplode;
        ParticleSystemHappy balloons;

        /// <summary>
        /// Accumulated in Draw rather than Update. It drives the sine pulse of the continue prompt,
        /// so the pulse keeps running even while Update's game logic is gated by IsActive.
        /// </summary>
        float timecounter = 0;

        /// <summary>
        /// Null for single-player and local matches. When it is set, it changes how IsActive is
        /// computed, turns on the per-frame packet exchange, limits the round-count screen to the
        /// host, and enables the return to the lobby.
        /// </summary>
        NetworkSession networkSession;

        Texture2D backgroundTexture;
        Texture2D computerpic;

        /// <summary>
        /// Player 1's glove textures are drawn on the left quarter of the screen. Player 2's hand
        /// textures are drawn on the right quarter and mirrored.
        /// </summary>
        Texture2D player1rock;
        Texture2D player1paper;
        Texture2D player1scissors;
        Texture2D player2rock;
        Texture2D player2paper;
        Texture2D player2scissors;

        /// <summary>
        /// The hand actually chosen this round. It is drawn only while RoundOver is true, and a
        /// null value simply draws nothing for that side.
        /// </summary>
        Texture2D player1cur;
        Texture2D player2cur;

        /// <summary>
        /// Full-screen prompts shown only during local player selection: the first while no Player
        /// 1 pad is claimed, the second while Player 2 is still unclaimed.
        /// </summary>
        Texture2D pressStartP1;
        Texture2D pressStartP2;

        /// <summary>
        /// inst is drawn every frame. inst2 is drawn over it with a pulsing alpha once a round is
        /// over and continuing is allowed.
        /// </summary>
        Texture2D inst;
        Texture2D inst2;

        /// <summary>
        /// Drawn over the whole screen on a networked non-host while drawwait is true.
        /// </summary>
        Texture2D waitforrounds;
        
        /// <summary>
        /// Both come from the constructor. They choose where player identities come from in
        /// LoadContent, and which pad indexes HandleInput reads.
        /// </summary>
        bool singleplayer;
        bool localmatch;

        /// <summary>
        /// selectplayers is true only in a local match, and only until Player 2 has claimed a pad.
        /// selectP1 and selectP2 record which of the two claims has happened.
        /// </summary>
        bool selectplayers = false;
        bool selectP1 = false;
        bool selectP2 = false;

        /// <summary>
        /// Countdown before input is accepted. It is reset to 0.5 whenever another screen has
        /// focus, and it must also be negative before the round-count screen can be opened.
        /// </summary>
        float atimer = 1.0f;
        /// <summary>
        /// Makes sure readyforinput is switched on only once per countdown. It is re-armed whenever
        /// another screen takes focus.
        /// </summary>
        bool starting = true;

        /// <summary>
        /// Starts counting down once MatchOver is set. When it goes below zero, ResetMatch fires,
        /// and it is put back to 2 seconds during the reset.
        /// </summary>
        float btimer = 2;//Start 
	
        /// <summary>
        /// One writer and one reader are reused for every packet. Each frame, every local gamer
        /// sends one packet, and every waiting packet is read into the same reader.
        /// </summary>
        PacketWriter packetWriter = new PacketWriter();
        PacketReader packetReader = new PacketReader();
        
        /// <summary>
        /// Stops NumRoundsScreen from being added again on every frame. It is re-armed when
        /// curRounds.pickingnow is true while this screen is not covered.
        /// </summary>
        bool selectroundscreen = true;

        // State Informatation
        RPS Player1 = RPS.Null;
        /// <summary>
        /// In networked play this holds the remote gamer's pick, decoded from the string the remote
        /// side sends. In single-player it holds the computer's pick.
        /// </summary>
        RPS Player2 = RPS.Null;
        /// <summary>
        /// Only written in networked play, as a copy of Player1. Its enum name is sent to the other
        /// side every frame, so the name "Null" tells the peer that no pick has been made yet.
        /// </summary>
        RPS LocalPlayer1 = RPS.Null;

        /// <summary>
        /// The pads claimed by the two players in a local match. HandleInput reads these indexes
        /// only when localmatch is true.
        /// </summary>
        PlayerIndex player1index;
        PlayerIndex player2index;

        /// <summary>
        /// The same Rounds instance is handed to NumRoundsScreen, so round-count choices made there
        /// show up here. It also holds the per-round winner list that Draw turns into the row of
        /// pictures.
        /// </summary>
        Rounds curRounds;
        /// <summary>
        /// Created lazily in LoadContent and released as a whole in UnloadContent.
        /// </summary>
        ContentManager content;

        /// <summary>
        /// Both flags must be true for any hand to be accepted. PickState1 goes false once a round
        /// is resolved and back to true on continue. In networked play PickState2 is overwritten
        /// with the remote side's PickState1 from every packet.
        /// </summary>
        bool PickState1 = true;
        bool PickState2 = true;

        SpriteFont gameFont;

        /// <summary>
        /// Round increases only on a continue that follows a change in the combined score, so draws
        /// do not advance it. Perwinner stores that combined score as of the last continue.
        /// </summary>
        int Round;
        /// <summary>
        /// Update forces Player1 and Player2 back to Null each frame while their Picked flag is
        /// false. A hand therefore sticks only once the matching flag has been set.
        /// </summary>
        bool Player1Picked;
        bool Player2Picked;
        /// <summary>
        /// RoundOver is set when both hands are in and resolved, and cleared on continue. MatchOver
        /// is set from the score check each frame, and ResetMatch is raised by btimer and then runs
        /// the end-of-match work once.
        /// </summary>
        bool RoundOver;
        bool MatchOver;
        bool ResetMatch;
        /// <summary>
        /// The Continue state from the previous call. A continue counts only on a press that was
        /// not already held last time.
        /// </summary>
        bool wasConintuePressed;
        bool wasselectedRoundsPressed;
        /// <summary>
        /// Combined score recorded at the last continue; see Round.
        /// </summary>
        int Perwinner;
        /// <summary>
        /// Holds the per-round result ("Draw!" or "&lt;tag&gt; Wins!") until the match ends. It is
        /// then replaced by the match result text passed to the match-over message box.
        /// </summary>
        String Winner;

        /// <summary>
        /// False until atimer has run out after the screen gained focus. No hand can be picked
        /// while it is false.
        /// </summary>
        bool readyforinput = false;

        /// <summary>
        /// Only updated for networked non-hosts. It follows curRounds.donepicking as received from
        /// the host.
        /// </summary>
        bool drawwait = false;

        /// <summary>
        /// Counts decisive rounds only. Both are zeroed in LoadContent and again after each match
        /// reset.
        /// </summary>
        int Player1Score;
        int Player2Score;

        /// <summary>
        /// Pictures and tags may stay null, for example in a local match before the pads are
        /// claimed. Draw checks for null before using them.
        /// </summary>
        Texture2D Player1Pic;
        String Player1Tag;
        Texture2D Player2Pic;
        String Player2Tag;

        //Timer so winner gets to see who won
        float waitTimer = 1.0f;



        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new gameplay screen.
        /// </summary>
        public GameplayScreen(NetworkSession networkSession, bool single, bool local)
        {

            // Exactly one of three modes is expected: singleplayer, localmatch, or neither with a
            // session for networked play. HandleInput tests them in that order.
            singleplayer = single;
            localmatch = local;

            // A fresh Rounds starts with selectrounds set, so Update opens the round-count screen
            // as soon as atimer first runs out.
            curRounds = new Rounds();
            curRounds.selectrounds = true;

            this.networkSession = networkSession;

            // Both transitions are instant, so TransitionPosition settles at once and the fade at
            // the end of Draw is skipped.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);
        }


        /// <summary>
        /// In a networked game the screen counts as active whenever it is not exiting, even under a
        /// pause menu. Packets keep flowing and the match keeps running. Offline it defers to the
        /// base screen's focus rules.
        /// </summary>
        bool IsActive
        {
            get { return networkSession != null ? !IsExiting : base.IsActive; }
        }


        /// <summary>
        /// Loaded in LoadContent and played at ScreenManager.MaxVolume when a round or match is
        /// decided.
        /// </summary>
        SoundEffect RoundLost;
        SoundEffect MatchLost;
        SoundEffect RoundWon;
        SoundEffect MatchWon;



        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Only the first load creates the manager. All assets below belong to it and are freed
            // together by UnloadContent.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            //Load the sound effects;
            RoundLost = content.Load<SoundEffect>("Sounds/RoundLost");
            MatchLost = content.Load<SoundEffect>("Sounds/MatchLost");
            RoundWon = content.Load<SoundEffect>("Sounds/RoundWon");
            MatchWon = content.Load<SoundEffect>("Sounds/MatchWon");

            // The font used for the FIGHT!, Player Ready and waiting texts and for the gamer tags.
            gameFont = content.Load<SpriteFont>("gamefont");

            // Each particle system loads its own assets from this screen's content manager.
            smokeplums = new ParticleSystem(content);
            bigexplode = new ParticleSystemBig(content);
            balloons = new ParticleSystemHappy(content);

            // Queues the game music as the manager's next song.
            ScreenManager.nextgamesong = ScreenManager.gamemusic;
            
            // random.Next(1, 5) returns 1 to 4 inclusive, so the name is one of Background1 to
            // Background4.
            backgroundTexture = content.Load<Texture2D>("Background" + random.Next(1, 5));

            //Load Background for later changing
            BackGrounds.Add(content.Load<Texture2D>("Background1"));
            // Order matters: the background cycle steps through indexes 0, 1, 2, 3 and then wraps.
            BackGrounds.Add(content.Load<Texture2D>("Background2"));
            BackGrounds.Add(content.Load<Texture2D>("Background3"));
            BackGrounds.Add(content.Load<Texture2D>("Background4")); //Load the four backgrounds into the array

            // The cycle starts with index 0 shown and index 1 waiting behind it, which is why
            // BGindex starts at 1.
            curBGTex = BackGrounds[0];//Current BG to draw is at index 0
            nextBGTex = BackGrounds[1];
            // With four backgrounds this is 4, so BGindex wraps after 3.
            BGTotal = BackGrounds.Count;//Store the toal number of BGs

            // Player 1's hands come from the Glove set and Player 2's from the Hand set. The pick
            // handlers and the AI choose between these six textures.
            player1rock = content.Load<Texture2D>("Hands/Glove_Fist_0");

            player1paper = content.Load<Texture2D>("Hands/Glove_Paper_0");
            player1scissors = content.Load<Texture2D>("Hands/Glove_Scissors_0");
            player2rock = content.Load<Texture2D>("Hands/Hand_Fist_0");
            player2paper = content.Load<Texture2D>("Hands/Hand_Paper_0");
            player2scissors = content.Load<Texture2D>("Hands/Hand_Scissors_0");

            inst = content.Load<Texture2D>("instructions");
            inst2 = content.Load<Texture2D>("instructions2");


            // Also used as the picture for a guest Player 2 in local matches.
            computerpic = content.Load<Texture2D>("ComputerPic");
            waitforrounds = content.Load<Texture2D>("waitforrounds");

            pressStartP1 = content.Load<Texture2D>("Player1start");
            pressStartP2 = content.Load<Texture2D>("Player2start");

            // The local gamer fills Player 1's tag and picture, and the remote gamer fills Player
            // 2's. If there are several of either, the last one visited in AllGamers is the one
            // kept.
            if (networkSession != null)
            {
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    if (!gamer.IsLocal)
                    {
                        Player2Tag = gamer.Gamertag;
                        GamerProfile p = gamer.GetProfile();
                        Player2Pic = p.GamerPicture;
                    }
                    else
                    {
                        Player1Tag = gamer.Gamertag;
                        GamerProfile p = gamer.GetProfile();
                        Player1Pic = p.GamerPicture;
                    }
                }
            }

            // Requires ControllingPlayer to have a value and a signed-in gamer. The nullable cast
            // and the profile lookup depend on both.
            if (singleplayer)
            {
                Player2Tag = "Computer";
                Player2Pic = computerpic;
                Player1Tag = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Gamertag;
                GamerProfile p = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].GetProfile();
                Player1Pic = p.GamerPicture;
            }
            // A local match starts in the pad-claiming phase. Player 1 may be claimed immediately
            // here, while Player 2 is always claimed later by pressing X.
            if (localmatch)
            {
                selectplayers = true;

                // Only when the controlling pad is signed in does it claim Player 1; otherwise
                // Player 1 is chosen by pressing X in Update.
                if (ControllingPlayer.HasValue && Gamer.SignedInGamers[ControllingPlayer.Value] != null)
                {
                    // The claiming pad becomes player1index, which HandleInput uses for Player 1's
                    // hands.
                    player1index = ControllingPlayer.Value;
                    Player1Tag = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Gamertag;
                    GamerProfile p = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].GetProfile();
                    Player1Pic = p.GamerPicture;
                    selectP1 = true;
                }
                else
                {
                    selectP1 = false;
                }
                // Player 2 is never pre-assigned; Update's second pad scan fills it.
                selectP2 = false;

            }
            else
            {
                // Single-player and networked games skip pad claiming entirely, so no claim
                // prompts are drawn.
                selectplayers = false;
            }

            // Restarts the prompt pulse and clears both scores for a new screen instance.
            timecounter = 0;

            Player1Score = 0;
            Player2Score = 0;

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Frees every asset loaded through this manager, including the sounds and the
            // background list.
            content.Unload();
        }

        /// <summary>
        /// Runs a fixed cycle of 15 seconds showing a background and then a 5-second fade into the
        /// next one. For example, the first cycle shows index 0 with index 1 behind it; after 20
        /// seconds curBGTex becomes index 1, BGindex becomes 2, and index 2 waits behind. After
        /// index 3, BGindex reaches 4, wraps to 0, and index 0 comes back.
        /// </summary>
        private void UpdateBacground(GameTime gameTime)
        {

            //Update the Bg timer
            if (BGTransStart == false)
                BGStay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
            {
                // BGStay is not decremented during the fade. It stays at or below zero, so
                // BGTransStart remains true until the swap.
                BGTrans -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Dividing by the full fade length of 5 gives an alpha that runs linearly from 1
                // to 0 over the fade.
                BG_Alpha = BGTrans / 5; //Auto create a fade out when transitioning backgrounds.
            }

            //Begin the transition when the bgstay has run out
            if (BGStay <= 0)
                BGTransStart = true;

            //end transition when bgtrans has run out.
            if (BGTrans <= 0)
                BGTransDone = true;

            //If the transition is completed and it was indeed transitioning,
            //it is ok to change the BG out,
            //and reset the timers and flags for the next cycle
            if (BGTransDone == true && BGTransStart == true)
            {

                // The texture that was fading in behind now becomes the opaque front layer.
                curBGTex = nextBGTex;

                //Reset flags and timers
                BGTransStart = false;
                // Clearing both flags and restoring both timers starts the next 15-second hold.
                BGTransDone = false;
                BGStay = 15.0f;
                BGTrans = 5.0f;
                // Advances to the background that will fade in next time, wrapping at the end of
                // the list.
                BGindex++;

                if (BGindex >= BGTotal)
                    BGindex = 0;

                // Picks the new back layer for the next fade.
                nextBGTex = BackGrounds[BGindex];

                // Without this reset, the new front texture would be drawn at the near-zero alpha
                // left from the fade.
                BG_Alpha = 1.0f;//Return background to full opacity next cycle

            }
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            // The base update runs first so that IsExiting and the focus state are current before
            // IsActive is read.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Particle positions and effect placement below are computed from the viewport size.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Y is set to mid-height and X to the loser's side when a decisive round resolves, and
            // the smoke particles are spawned there.
            Vector2 ParticlePosition = Vector2.Zero;

            //Update particles
            waitTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Particles, the waitTimer countdown and the background cycle keep running even when
            // the screen is inactive.
            smokeplums.Update(gameTime);
            bigexplode.Update(gameTime);
            balloons.Update(gameTime);

            //Update the BG every frame
            UpdateBacground(gameTime);

            // While a pause, round-count or message screen has focus, input is switched off and a
            // half-second countdown is restarted. After the overlay closes, picks open up only
            // once that half second has passed.
            if (otherScreenHasFocus)
            {
                atimer = 0.5f;
                starting = true;
                readyforinput = false;
            }

            if (IsActive)
            {
                // atimer keeps falling below zero after it expires. The round-count check relies
                // on it being negative.
                atimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Turns input on exactly once per countdown; starting prevents this from
                // repeating.
                if (atimer < 0 && starting == true)
                {
                    starting = false;
                    readyforinput = true;
                }
                // While the match is over, btimer counts down and then raises ResetMatch. The flag
                // is raised only after about 2 seconds of showing the final round.
                if (MatchOver)
                {
                    btimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (btimer < 0)
                    {
                        ResetMatch = true;

                    }
                }
                // Pad claiming for local matches; the two claims happen one at a time, Player 1
                // first.
                if (selectplayers)
                {
                    // The first pad, in index order, that holds X with a gamer signed in to Live
                    // becomes Player 1. A pad holding X without such a gamer opens the sign-in
                    // guide instead.
                    if (selectP1 == false)
                    {
                        // This loop scans all four pads.
                        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                        {
                            // Pads are read directly here rather than through InputState, because
                            // any of the four pads may claim.
                            GamePadState currentGamePadState = GamePad.GetState(i);
                            GamePadButtons buttons = currentGamePadState.Buttons;
                            if (buttons.X == ButtonState.Pressed)
                            {
                                // Only a gamer signed in to Live may claim Player 1.
                                SignedInGamer curgamer = Gamer.SignedInGamers[i];
                                if (curgamer != null && curgamer.IsSignedInToLive==true)
                                {
                                    player1index = i;
                                    selectP1 = true;
                                    Player1Tag = curgamer.Gamertag;
                                    GamerProfile p = curgamer.GetProfile();
                                    Player1Pic = p.GamerPicture;
                                    break;
                                }
                                else
                                {
                                    // Opens the sign-in guide for one pane. This repeats on every
                                    // frame while X is held on a pad that is not signed in.
                                    Guide.ShowSignIn(1, false);
                                }

                            }
                        }
                    }
                    else if (selectP2 == false)
                    {
                        // Player 2 may claim from any pad except Player 1's. A locally signed-in
                        // gamer is enough; Live is not required here.
                        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                        {
                            if (i != player1index)
                            {
                                GamePadState currentGamePadState = GamePad.GetState(i);
                                if (currentGamePadState.Buttons.X == ButtonState.Pressed)
                                {
                                    SignedInGamer curgamer = Gamer.SignedInGamers[i];
                                    if (curgamer != null)
                                    {
                                        player2index = i;
                                        // Clearing selectplayers ends the claiming phase and
                                        // removes the claim prompts from Draw.
                                        selectplayers = false;
                                        selectP2 = true;
                                        // A guest profile gets the fixed tag "Guest" and the
                                        // computer picture in place of a gamer profile.
                                        if (curgamer.IsGuest == false)
                                        {

                                            Player2Tag = curgamer.Gamertag;
                                            GamerProfile p = curgamer.GetProfile();
                                            Player2Pic = p.GamerPicture;

                                        }
                                        else
                                        {
                                            Player2Tag = "Guest";
                                            Player2Pic = computerpic;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        Guide.ShowSignIn(1, false);

                                    }

                                }
                            }
                        }
                    }
                }

                // Any hand that has not been confirmed is wiped every frame. A hand set during
                // input survives only because HandlePlayerInput sets the Picked flag at the same
                // time.
                if (Player1Picked == false)
                    Player1 = RPS.Null;
                if (Player2Picked == false)
                    Player2 = RPS.Null;

                // If this is a single player game, add AI logic.
                if ((networkSession == null) && singleplayer)
                {

                    // The computer answers only after Player 1 has locked in, and only once per
                    // round, because Player2Picked then stays true until continue.
                    if (Player1Picked && !Player2Picked)
                    {
                        // random.NextDouble() * 100 truncates to 0 to 99, and % 3 folds that to 0,
                        // 1 or 2, which is cast to RPS. For example, 0.47 gives 47 and then 2. The
                        // final else only handles a value outside the three hands.
                        Player2 = (RPS)((int)((random.NextDouble() * 100)) % 3);

                        if (Player2 == RPS.Rock)
                        {
                            player2cur = player2rock;
                        }

                        else if (Player2 == RPS.Paper)
                        {
                            player2cur = player2paper;
                        }

                        else if (Player2 == RPS.Scissors)
                        {
                            player2cur = player2scissors;
                        }

                        else
                        {
                            // A null texture draws nothing for Player 2 when the round is shown.
                            player2cur = null;
                        }

                        // Marking the pick stops the computer from re-rolling and lets the round
                        // resolve this frame.
                        Player2Picked = true;
                    }
                }

                    // If there is a network session, send and receive data.
                else if (networkSession != null)
                {
                    // Every local gamer sends one packet per frame: the hand name, then the pick
                    // state, then on the host four round fields. The non-host's read order below
                    // must match this exactly.
                    foreach (LocalNetworkGamer localGamer in networkSession.LocalGamers)
                    {

                        // Write the local signed in player's current status into a packet.
                        packetWriter.Write(LocalPlayer1.ToString());
                        // PickState1 goes to the peer as its PickState2. While this side is
                        // showing a resolved round, that blocks the peer's picks and shows its
                        // waiting text.
                        packetWriter.Write(PickState1);

                        // Only the host's packets carry the round settings. A non-host reads them
                        // back after the pick fields.
                        if (networkSession.IsHost)
                        {

                            // The host's choice of round count, made on NumRoundsScreen, is
                            // mirrored to the peer through these four fields every frame.
                            packetWriter.Write(curRounds.NumberRounds);
                            packetWriter.Write(curRounds.selectrounds);
                            packetWriter.Write(curRounds.pickingnow);
                            packetWriter.Write(curRounds.donepicking);

                            
                        }

                        // Send the same data to everyone, including ourselves.
                        localGamer.SendData(packetWriter, SendDataOptions.None);

                        // Read all the data which everyone else has sent to us.
                        while (localGamer.IsDataAvailable)
                        {
                            // Filled by ReceiveData with the gamer who sent the packet.
                            NetworkGamer sender;

                            // Packets sent to everyone come back to the sender as well, so the
                            // sender check below filters those out.
                            localGamer.ReceiveData(packetReader, out sender);

                            // Discard any packets we send to ourselves, 
                            // because we already know what we just did.
                            if (!sender.IsLocal)
                            {
                                // Reads must follow the exact order the sender wrote: hand string,
                                // then pick state.
                                string Player2_curpick = packetReader.ReadString();
                                // The remote pick state replaces PickState2 on every packet. Both
                                // sides must therefore be ready before either can pick.
                                PickState2 = packetReader.ReadBoolean();

                                

                                // Update the remote players status with the data we just received.
                                if (Player2_curpick == "Rock")
                                {
                                    // A named hand from the remote side sets both the enum and the
                                    // texture, and marks Player 2 as picked.
                                    Player2 = RPS.Rock;
                                    player2cur = player2rock;
                                    Player2Picked = true;
                                }

                                else if (Player2_curpick == "Paper")
                                {
                                    Player2 = RPS.Paper;
                                    player2cur = player2paper;
                                    Player2Picked = true;
                                }

                                else if (Player2_curpick == "Scissors")
                                {
                                    Player2 = RPS.Scissors;
                                    player2cur = player2scissors;
                                    Player2Picked = true;
                                }

                                else
                                {
                                    // Any other string, including "Null" sent before the remote
                                    // side has picked, clears Player 2's pick.
                                    Player2 = RPS.Null;
                                    player2cur = null;
                                    Player2Picked = false;
                                }

                                //Update the Host's choices for rounds after we get the last one sent
                                if (!networkSession.IsHost)
                                {
                                    // These reads are done only by the non-host, matching the
                                    // extra fields that only the host writes.
                                    curRounds.NumberRounds = packetReader.ReadInt16();
                                    curRounds.selectrounds = packetReader.ReadBoolean();
                                    curRounds.pickingnow = packetReader.ReadBoolean();
                                    curRounds.donepicking = packetReader.ReadBoolean();
                                }
                            }
                        }
                    }
                }

                // The round-count screen opens only after the input delay has expired, and only
                // while curRounds still asks for a selection.
                if ((curRounds.selectrounds) && (atimer < 0))
                {

                    if (networkSession != null)
                    {
                        //For networked matches
                        if (networkSession.IsHost)
                        {
                            // In networked play only the host chooses the round count; the
                            // non-host is shown the waiting image.
                            if ((selectroundscreen) && (coveredByOtherScreen == false))
                            {
                                // The same curRounds instance is passed on, so NumRoundsScreen
                                // writes its choice straight into this screen's state.
                                ScreenManager.AddScreen(new NumRoundsScreen(curRounds), null);
                                selectroundscreen = false;
                            }
                        }
                    }
                    else
                    {
                        //For single player and local matches
                        if ((selectroundscreen) && (coveredByOtherScreen == false))
                        {
                            // Offline, the controlling pad drives the round-count screen.
                            ScreenManager.AddScreen(new NumRoundsScreen(curRounds), (PlayerIndex)ControllingPlayer);
                            selectroundscreen = false;
                        }

                    }
                }

                // The non-host's waiting image follows the host's donepicking flag as received in
                // packets.
                if (networkSession != null)
                {
                    //if this is not the host (and not doing this twice)
                    if (networkSession.IsHost == false)
                    {
                        //in the spirit of simplicity, I'm gonna call it good enough to show wait for rounds once the Host is picking
                        if (curRounds.donepicking == true)
                        {
                            drawwait = true;
                        }
                        else
                        {
                            drawwait = false;
                        }
                    }
                }

                // While not covered, pickingnow re-arms selectroundscreen, so the round-count
                // screen can be opened again.
                if (coveredByOtherScreen == false)
                {
                    if (curRounds.pickingnow == true)
                    {
                        selectroundscreen = true; //so the select rounds screen gets drawn again.
                    }
                }

                // Resolves a round once, on the first frame both hands are in; RoundOver blocks a
                // second resolution.
                if (Player1Picked && Player2Picked && !RoundOver)
                {
                    // Effects for a decisive round are placed at mid-height, on the loser's side.
                    ParticlePosition.Y = viewport.Height / 2;
                    // Locks out further picks until continue. In networked play this locked state
                    // reaches the peer as its PickState2.
                    PickState1 = false;

                    // A draw changes no score, adds no winner entry, and leaves waitTimer alone.
                    // Since waitTimer has already gone negative, continuing after a draw is
                    // possible at once.
                    if (Player1 == Player2)
                    {

                        Winner = "Draw!";

                    }

                    else if (Player1 == RPS.Rock && Player2 == RPS.Scissors)
                    {

                        // Rock beats Scissors. Player 1's win is recorded as 1 in the winner list,
                        // and smoke is placed at three quarters of the width, over Player 2's
                        // hand.
                        Winner = Player1Tag.ToString() + " Wins!";
                        curRounds.winner.Add(1);
                        Player1Score++;
                        ParticlePosition.X = viewport.Width * 3 / 4;

                        smokeplums.AddParticles(ParticlePosition);
                        RoundWon.Play(ScreenManager.MaxVolume);

                    }

                    else if (Player1 == RPS.Paper && Player2 == RPS.Rock)
                    {

                        // Paper beats Rock; same effects as the other Player 1 wins.
                        Winner = Player1Tag.ToString() + " Wins!";
                        curRounds.winner.Add(1);
                        Player1Score++;
                        ParticlePosition.X = viewport.Width * 3 / 4;
                        smokeplums.AddParticles(ParticlePosition);
                        RoundWon.Play(ScreenManager.MaxVolume);
                    }

                    else if (Player1 == RPS.Scissors && Player2 == RPS.Paper)
                    {

                        // Scissors beats Paper; same effects as the other Player 1 wins.
                        Winner = Player1Tag.ToString() + " Wins!";
                        curRounds.winner.Add(1);
                        Player1Score++;
                        ParticlePosition.X = viewport.Width * 3 / 4;
                        smokeplums.AddParticles(ParticlePosition);
                        RoundWon.Play(ScreenManager.MaxVolume);

                    }

                    else
                    {

                        // Every remaining pair with both hands different is a Player 2 win. It is
                        // recorded as 2, and smoke goes to one quarter of the width, over Player
                        // 1's hand.
                        Winner = Player2Tag.ToString() + " Wins!";
                        curRounds.winner.Add(2);
                        Player2Score++;
                        ParticlePosition.X = viewport.Width / 4;
                        smokeplums.AddParticles(ParticlePosition);
                        RoundLost.Play(ScreenManager.MaxVolume);

                    }

                    // Keeps this result on screen and stops the block above from running again
                    // until continue.
                    RoundOver = true;

                    // Stores both hands in the round history kept by curRounds.
                    curRounds.addtolist(Player1, Player2);
                    //that whole curround talk was just to get a list of previous rounds
                    //everything I need it for is taken care of in other functions.

                    if (Player1 != Player2)
                    {
                        // After a decisive round, RoundReady stays false for one second. Picks,
                        // continue and the continue prompt all wait for it.
                        waitTimer = 1.0f;
                    }

                }
                //if RoundOver
                if (RoundOver)
                {
                    // The match ends when every round has been decided or one side holds a strict
                    // majority. For example, with NumberRounds 5, 5 / 2 is 2, so a third win ends
                    // it; with 4 rounds, a 2–2 score ends it because the total reaches 4. Draws
                    // add nothing to either score.
                    if (Player1Score + Player2Score == curRounds.NumberRounds || Player1Score > curRounds.NumberRounds / 2 || Player2Score > curRounds.NumberRounds / 2)
                    {

                        MatchOver = true;
                    }
                }
                // Runs once, after btimer has expired following MatchOver.
                if (ResetMatch)
                {
                    ResetMatch = false;
                    MatchOver = false;
                    // Restores the 2-second delay for the next match.
                    btimer = 2f;

                    // Only a strictly higher Player 1 score takes this branch; equal scores fall
                    // into the else branch.
                    if (Player1Score > Player2Score)
                    {
                        if (singleplayer)
                        {
                            Winner = "You Win";
                            // Balloons rise from the bottom centre for a single-player win.
                            balloons.AddParticles(new Vector2(viewport.Width / 2, viewport.Height));
                            MatchWon.Play(ScreenManager.MaxVolume);
                        }
                        else if (localmatch)
                        {
                            Winner = Player1Tag.ToString() + " Wins";
                            // In a local match the loser's side, here the right, explodes while
                            // balloons rise on the winner's side, and both match sounds are
                            // played.
                            bigexplode.AddParticles(new Vector2(viewport.Width * 3 / 4, viewport.Height / 2));
                            balloons.AddParticles(new Vector2(viewport.Width / 4, viewport.Height));
                            MatchLost.Play(ScreenManager.MaxVolume);
                            MatchWon.Play(ScreenManager.MaxVolume);
                        }
                        else
                        {
                            Winner = Player1Tag.ToString() + " Wins";
                            // A networked Player 1 win shows balloons in the centre.
                            balloons.AddParticles(new Vector2(viewport.Width / 2, viewport.Height));
                            MatchWon.Play(ScreenManager.MaxVolume);
                        }
                    }
                    else
                    {
                        if (singleplayer)
                        {
                            Winner = "Computer Wins";
                            // A computer win is shown with an explosion in the centre.
                            bigexplode.AddParticles(new Vector2(viewport.Width / 2, viewport.Height/2));
                            MatchLost.Play(ScreenManager.MaxVolume);
                        }
                        else if (localmatch)
                        {
                            Winner = Player2Tag.ToString() + " Wins";
                            // Mirror of the local Player 1 win: explosion on the left and balloons
                            // on the right.
                            bigexplode.AddParticles(new Vector2(viewport.Width / 4, viewport.Height / 2));
                            balloons.AddParticles(new Vector2(viewport.Width * 3 / 4, viewport.Height));
                            MatchLost.Play(ScreenManager.MaxVolume);
                            MatchWon.Play(ScreenManager.MaxVolume);
                        }
                        else
                        {
                            Winner = Player2Tag.ToString() + " Wins";
                            // A networked Player 2 win shows only an explosion in the centre.
                            bigexplode.AddParticles(new Vector2(viewport.Width / 2, viewport.Height / 2));
                            MatchLost.Play(ScreenManager.MaxVolume);
                        }

                    }

                    // Shows the match result text in a message box over this screen.
                    this.ScreenManager.AddScreen(new MessageBoxMatchOver(Winner,false), null);

                    // endTrial is set right before the check, so the check depends only on counter
                    // and trial mode.
                    ScreenManager.endTrial = true;

                    // counter counts finished matches on this screen instance. The third finished
                    // match in trial mode loads the end-of-trial screen.
                    counter++;

                    if (counter == 3 && ScreenManager.endTrial == true && Guide.IsTrialMode == true)
                    {
                        LoadingScreen.Load(ScreenManager, false, ControllingPlayer,
                                           new EndTrialScreen1((PlayerIndex)ControllingPlayer)
                                           );
                    }

                    

                    // Scores and the round history are cleared for the next match. RoundOver stays
                    // true until the next continue.
                    Player1Score = 0;
                    Player2Score = 0;    

                    curRounds.resetlist();

                    curRounds.winner.Clear();

                }
            }

            // When a networked session drops back to the lobby state, this screen is replaced by
            // the background and lobby screens.
            if ((networkSession != null) && !IsExiting)
            {

                if (networkSession.SessionState == NetworkSessionState.Lobby)
                {
                    LoadingScreen.Load(ScreenManager, true, null,
                                       new BackgroundScreen(),
                                       new LobbyScreen(networkSession));
                }
            }
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Input is required; every branch below reads pad and keyboard state from it.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            if (singleplayer)
            {
                // Single-player reads the controlling pad, and the nullable cast requires that it
                // has a value.
                HandlePlayerInput(input, (PlayerIndex)ControllingPlayer);
            }
            else if (localmatch)
            {
                // Both claimed pads are polled every frame. Either one can pick its own side or
                // open the pause menu.
                HandlePlayerInput(input, player1index);
                HandlePlayerInput(input, player2index);
            }
            else
            {
                if (networkSession != null)
                {
                    // Stops at the first local gamer whose input opened the pause menu, so later
                    // gamers are not processed that frame.
                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                    {
                        if (!HandlePlayerInput(input, gamer.SignedInGamer.PlayerIndex))
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// True once waitTimer has gone negative. Update decrements it every frame, and it is reset
        /// to 1 after each decisive round.
        /// </summary>
        bool RoundReady()
        {
            if (waitTimer < 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns false when the pause menu was opened for this pad, and true otherwise. Hand
        /// picks, continue and the stored button states are handled only on the true path.
        /// </summary>
        bool HandlePlayerInput(InputState input, PlayerIndex playerIndex)
        {
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[(int)playerIndex];
            // A pad counts as disconnected only if it was connected on the previous input read and
            // is not now. This opens the pause menu just like pressing pause.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[(int)playerIndex];

            if (input.IsPauseGame(playerIndex) || gamePadDisconnected)
            {
                // The pause menu is added for this pad and receives the session, if there is one.
                ScreenManager.AddScreen(new PauseMenuScreen(networkSession),
                                        playerIndex);
                return false;
            }
            else
            {



                // In the same frame X both picks Rock and counts as selectRoundsPressed; that value
                // is only stored in wasselectedRoundsPressed.
                bool selectRoundsPressed = gamePadState.IsButtonDown(Buttons.X) || keyboardState.IsKeyDown(Keys.Enter);



                // In a local match each pad controls only its own side. Otherwise every pick goes
                // to Player 1.
                if (localmatch)
                {
                    // Player 1's pad picks only when both pick states are open, input is ready,
                    // the match is running and the post-round wait has elapsed.
                    if (playerIndex == player1index)
                    {
                        // Makes sure we aren't selecting on all screens at once, and makes sure we aren't
                        // doing it after the round is over already.
                        if ((PickState1 == true) && (PickState2 == true) && (readyforinput == true) && (!MatchOver) && (RoundReady()))
                        {
                            // This checks the state of the buttons on the controller to determine what has been pressed.
                            // If X is pressed, Player1 is set to equal Rock, and a rock texture is loaded.
                            // In addition, Player1Picked is set to indicate the player has picked.
                            if (gamePadState.IsButtonDown(Buttons.X) || keyboardState.IsKeyDown(Keys.R))
                            {
                                Player1 = RPS.Rock;
                                player1cur = player1rock;
                            }

                            // This sets up the paper.
                            if (gamePadState.IsButtonDown(Buttons.Y) || keyboardState.IsKeyDown(Keys.P))
                            {
                                Player1 = RPS.Paper;
                                player1cur = player1paper;
                            }

                            // This sets up the scissors.
                            if (gamePadState.IsButtonDown(Buttons.A) || keyboardState.IsKeyDown(Keys.S))
                            {
                                Player1 = RPS.Scissors;
                                player1cur = player1scissors;
                            }
                            // Checks run Rock, then Paper, then Scissors, so holding several
                            // buttons keeps the last match. For example, X and A held together
                            // give Scissors. With nothing pressed, Player1 stays Null and the pick
                            // is not confirmed.
                            if (Player1 != RPS.Null)
                                Player1Picked = true;

                        }
                    }
                    else if (playerIndex == player2index)
                    {
                        // Same stipulations.
                        if ((readyforinput == true) && (!MatchOver) && (RoundReady()) && (PickState1 == true) && (PickState2 == true))
                        {
                            // Player 2's buttons and keys map exactly as Player 1's do.
                            if (gamePadState.IsButtonDown(Buttons.X) || keyboardState.IsKeyDown(Keys.R))
                            {
                                Player2 = RPS.Rock;
                                player2cur = player2rock;
                            }
                            if (gamePadState.IsButtonDown(Buttons.Y) || keyboardState.IsKeyDown(Keys.P))
                            {
                                Player2 = RPS.Paper;
                                player2cur = player2paper;
                            }
                            if (gamePadState.IsButtonDown(Buttons.A) || keyboardState.IsKeyDown(Keys.S))
                            {
                                Player2 = RPS.Scissors;
                                player2cur = player2scissors;
                            }
                            // Confirms Player 2 only once a hand is set; Update clears any
                            // unconfirmed hand again.
                            if (Player2 != RPS.Null)
                                Player2Picked = true;

                        }
                    }
                }
                else
                {
                    //See similar code above for explanation
                    if ((PickState1 == true) && (PickState2 == true) && (readyforinput == true) && (!MatchOver) && (RoundReady()))
                    {

                        // Single-player and networked games share one pick path. It uses the same
                        // gates and the same button order as local Player 1.
                        if (gamePadState.IsButtonDown(Buttons.X) || keyboardState.IsKeyDown(Keys.R))
                        {
                            Player1 = RPS.Rock;
                            player1cur = player1rock;
                        }
                        if (gamePadState.IsButtonDown(Buttons.Y) || keyboardState.IsKeyDown(Keys.P))
                        {
                            Player1 = RPS.Paper;
                            player1cur = player1paper;
                        }
                        if (gamePadState.IsButtonDown(Buttons.A) || keyboardState.IsKeyDown(Keys.S))
                        {
                            Player1 = RPS.Scissors;
                            player1cur = player1scissors;
                        }
                        if (Player1 != RPS.Null)
                            Player1Picked = true;

                        // In networked play the pick is also mirrored into LocalPlayer1, whose
                        // name is sent in every outgoing packet.
                        if (networkSession != null)
                        {
                            LocalPlayer1 = Player1;
                        }
                    }
                }

                // This sets the controls for continuing rounds/etc.
                bool Continue = gamePadState.IsButtonDown(Buttons.Start) || keyboardState.IsKeyDown(Keys.Enter);


                //if Ending the round, we need to reset it
                if ((RoundOver) && (!wasConintuePressed))
                {
                    // Continue needs a fresh Start or Enter press, a match still in progress, and
                    // the post-round wait to have elapsed.
                    if ((Continue) && (!MatchOver) && (RoundReady()))
                    {

                        // Clearing RoundOver together with both picks reopens the round.
                        // PickState1 is set back so the peer can pick again as well.
                        RoundOver = false;

                        PickState1 = true;

                        Player1 = RPS.Null;
                        Player2 = RPS.Null;
                        LocalPlayer1 = RPS.Null;

                        Player1Picked = false;
                        Player2Picked = false;

                        // For example, if the scores were 1–0 at the last continue and are 2–0
                        // now, Round advances; after a draw the total is unchanged, so it does
                        // not.
                        if (Perwinner != Player1Score + Player2Score)
                            Round++;

                        Perwinner = Player1Score + Player2Score;
                    }
                }
                // Stored after the continue check so the next call can tell a new press from a
                // held one.
                wasConintuePressed = Continue;

                wasselectedRoundsPressed = selectRoundsPressed;

            }
            // A true result lets the networked loop in HandleInput move on to the next local
            // gamer.
            return true;
        }


        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // The screen must be cleared first. We clear it to black,
            // just to make the text more clearly visible.



            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            //This just grabs the window resolution.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            //Rectangle that covers the whole screen
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // This gets the ever-so-important TransitionAlpha. Same concept as in the
            // main menu.
            byte fade = TransitionAlpha;

            //stuff for waiting for round message.
            timecounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Maps a sine with a 0.1-second time scale into 0 to 1. It completes one cycle roughly
            // every 0.63 seconds and is used as the alpha of the continue prompt.
            float fade_message = 0.5f * (float)(Math.Sin((timecounter / .1f))) + 0.5f;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Everything up to End is drawn in this one batch, in order, so later draws cover
            // earlier ones.
            spriteBatch.Begin();

            //First Draw the next BG so it is behind the current BG
            spriteBatch.Draw(nextBGTex, fullscreen,
                                    new Color(fade, fade, fade));

            //Now draw the current BG on top of that.
            spriteBatch.Draw(curBGTex, fullscreen,
                                    new Color(fade, fade, fade, BG_Alpha));

            // Draws one black silhouette slot per round in a row at one sixth of the height, each
            // centred on its own origin. For example, with width 1280, a 64-pixel picture and 3
            // rounds, (3 * 64 + 1.2 * 2) / 2 is 97.2, so the slots fall at x 542.8, 619.6 and
            // 696.4.
            for (int k = 0; k < curRounds.NumberRounds; k++)
            {
                if (Player1Pic != null)
                {
                    spriteBatch.Draw(Player1Pic, new Vector2((viewport.Width / 2) - (((curRounds.NumberRounds * Player1Pic.Width + (1.2f * (curRounds.NumberRounds - 1)))) / 2) + (Player1Pic.Width * 1.2f * k), viewport.Height / 6), null, Color.Black, 0f, new Vector2(Player1Pic.Width / 2, Player1Pic.Height / 2), new Vector2(1, 1), SpriteEffects.None, 0f);
                }
            }

            // The winner list holds only decisive rounds, in order. Each entry fills the next slot
            // with the winner's picture drawn in full colour over the black silhouette.
            for (int k = 0; k < curRounds.winner.Count; k++)
            {
                if (Player1Pic != null && Player2Pic != null)
                {
                    if (curRounds.winner[k] == 1)
                    {

                        spriteBatch.Draw(Player1Pic, new Vector2((viewport.Width / 2) - (((curRounds.NumberRounds * Player1Pic.Width + (1.2f * (curRounds.NumberRounds - 1)))) / 2) + (Player1Pic.Width * 1.2f * k), viewport.Height / 6), null, Color.White, 0f, new Vector2(Player1Pic.Width / 2, Player1Pic.Height / 2), new Vector2(1, 1), SpriteEffects.None, 0f);
                    }
                    // A Player 2 round win fills the slot with Player 2's picture.
                    if ((curRounds.winner[k] == 2) && (Player2Pic != null))
                    {

                        // Spacing uses Player1Pic's width so that both players' pictures land in
                        // the same slots.
                        spriteBatch.Draw(Player2Pic, new Vector2((viewport.Width / 2) - (((curRounds.NumberRounds * Player1Pic.Width + (1.2f * (curRounds.NumberRounds - 1)))) / 2) + (Player1Pic.Width * 1.2f * k), viewport.Height / 6), null, Color.White, 0f, new Vector2(Player2Pic.Width / 2, Player2Pic.Height / 2), new Vector2(1, 1), SpriteEffects.None, 0f);
                    }
                }
            }

            //Draw instructions.
            spriteBatch.Draw(inst, new Vector2(viewport.Width / 2, viewport.Height * 5 / 8), null, Color.White, 0f, new Vector2(inst.Width / 2, inst.Height / 2), new Vector2(1, 1), SpriteEffects.None, 0f);

            // This is done whenever the round is over. This means you can't change your mind
            // after you've selected one of the three.
            if (RoundOver)
            {

                // Hands are shown only after the round resolves, at 40% scale, 80 pixels above the
                // centre line.
                if (player1cur != null)
                {
                    spriteBatch.Draw(player1cur, new Vector2(viewport.Width / 4, viewport.Height / 2 - 80), null, Color.White, 0f, new Vector2(player1cur.Width / 2, player1cur.Height / 2), new Vector2(.4f, .4f), SpriteEffects.None, 0f);
                }
                if (player2cur != null)
                {

                    // Player 2's hand sits at three quarters of the width and is mirrored to face
                    // Player 1's.
                    spriteBatch.Draw(player2cur, new Vector2((viewport.Width / 4) + viewport.Width / 2, viewport.Height / 2 - 80), null, Color.White, 0f, new Vector2(player2cur.Width / 2, player2cur.Height / 2), new Vector2(.4f, .4f), SpriteEffects.FlipHorizontally, 0f);
                }

                // The pulsing continue prompt appears only when a continue would actually be
                // accepted.
                if (MatchOver==false && RoundReady()==true && readyforinput)
                {
                    // Drawn over the static instructions with the sine-driven alpha and centred
                    // with inst's size.
                    spriteBatch.Draw(inst2, new Vector2(viewport.Width / 2, viewport.Height * 5 / 8), null, new Color(1, 1, 1, fade_message), 0f, new Vector2(inst.Width / 2, inst.Height / 2), new Vector2(1, 1), SpriteEffects.None, 0f);

                }
            }

            // Shown while the other side's pick state is locked, for example while the networked
            // peer is still viewing its resolved round.
            if ((!RoundOver) && (!PickState2))
            {
                spriteBatch.DrawString(gameFont, "Waiting for Player 2", new Vector2((viewport.Width / 4) + viewport.Width / 2 - 210, (viewport.Height * 3 / 5)), Color.White);

            }
            // Texts are centred on each player's quarter by subtracting half the measured string
            // width.
            if (!Player1Picked && PickState1)
            {

                spriteBatch.DrawString(gameFont, "FIGHT!", new Vector2(viewport.Width / 4 - (gameFont.MeasureString("FIGHT!").X) / 2, (viewport.Height / 2)), Color.White);
            }

            else if (Player1Picked && !RoundOver)
            {
                spriteBatch.DrawString(gameFont, "Player Ready", new Vector2(viewport.Width / 4 - (gameFont.MeasureString("Player Ready").X / 2), (viewport.Height / 2)), Color.White);
            }

            // Same texts for Player 2, centred on three quarters of the width.
            if (!Player2Picked && PickState2)
            {
                spriteBatch.DrawString(gameFont, "FIGHT!", new Vector2((viewport.Width / 4) + viewport.Width / 2 - (gameFont.MeasureString("FIGHT!").X) / 2, (viewport.Height / 2)), Color.White);

            }

            else if (Player2Picked && !RoundOver)
            {
                spriteBatch.DrawString(gameFont, "Player Ready", new Vector2((viewport.Width / 4) + viewport.Width / 2 - (gameFont.MeasureString("Player Ready").X / 2), (viewport.Height / 2)), Color.White);
            }

            // Half the measured tag width, used to centre each tag. A missing tag gives an offset
            // of 0.
            float p1off;
            float p2off;

            if (Player1Tag != null)
                p1off = (gameFont.MeasureString(Player1Tag).X) / 2;
            else
                p1off = 0;

            if (Player2Tag != null)
                p2off = (gameFont.MeasureString(Player2Tag).X) / 2;
            else
                p2off = 0;

            // Each picture is drawn as a 100-by-100 box centred on its player's quarter at 79% of
            // the height, with the tag above it at 69%.
            if (Player1Pic != null)
            {
                spriteBatch.Draw(Player1Pic, new Rectangle((viewport.Width / 4) - 50, (int)(viewport.Height * .79f) , 100, 100), Color.White);
                spriteBatch.DrawString(gameFont, Player1Tag, new Vector2(viewport.Width / 4 - p1off, viewport.Height * .69f), Color.White);


            }

            // Player 2's picture and tag mirror Player 1's on the right side.
            if (Player2Pic != null)
            {
                spriteBatch.Draw(Player2Pic, new Rectangle((viewport.Width / 4) + viewport.Width / 2 - 50, (int)(viewport.Height * .79f), 100, 100), Color.White);
                spriteBatch.DrawString(gameFont, Player2Tag, new Vector2((viewport.Width / 4) + viewport.Width / 2 - p2off, viewport.Height * .69f), Color.White);
            }

            // Covers the whole screen, including the scores and hands drawn so far, while the
            // non-host waits for round selection.
            if (drawwait == true)
            {
                spriteBatch.Draw(waitforrounds, fullscreen, Color.White);

            }

            // Claim prompts are drawn last in the batch, over everything else, until each pad has
            // been claimed.
            if (selectplayers)
            {

                if (selectP1 == false)
                    spriteBatch.Draw(pressStartP1, fullscreen, Color.White);
                else if (selectP2 == false)
                    spriteBatch.Draw(pressStartP2, fullscreen, Color.White);
            }



            // The batch must end before the particle systems draw, since they are given the same
            // sprite batch.
            spriteBatch.End();



            // Particles are drawn on top of all screen content, after the batch has ended.
            smokeplums.Draw(gameTime, spriteBatch);
            bigexplode.Draw(gameTime, spriteBatch);
            balloons.Draw(gameTime, spriteBatch);
            // If the game's transisitonning on or off, fade it to or from black.
            if (TransitionPosition > 0.0)
            {
                // While the screen is transitioning, the back buffer is darkened by the inverse of
                // TransitionAlpha.
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

        /// <summary>
        /// Number of matches finished on this screen instance. It is compared with 3 to trigger the
        /// end-of-trial screen.
        /// </summary>
        public int counter = 0;

        #endregion
    }
}
