/*
 * Handles A on a two-entry pop-up overlay by branching first on trial mode and then on
 * GameManager.data.currLevel. Each branch changes the shared level and flag state around the
 * screen swap. Update rebuilds the first entry's label at level 30, and Oscillate pulses the
 * selected entry's scale. Draw sets its camera from the transition state. When leaving, it tells
 * the GameScreen underneath which way to pan so both views move together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JungleJam
{
    /// <summary>
    /// Overlay shown after a level is won; "Next" moves on or into story screens, "Menu" returns to
    /// the main menu, and both save the progress outside trial mode (but for "Next" after level 30).
    /// </summary>
    public class WonLevelScreen : MenuScreen
    {
        private Sprite m_background = new Sprite("Misc//Pop Up Screen");
 

        /// <summary>
        /// Starts at Y 0; Draw sets the real position from the transition state each frame.
        /// </summary>
        Camera2D cam = new Camera2D(new Vector2(640, 0), 1, 0);

        /// <summary>
        /// Scale for the selected entry, refreshed every Update by Oscillate.
        /// </summary>
        Vector2 m_selectedScale = Vector2.One;

        public WonLevelScreen(ScreenManager screenMan)
            : base(screenMan)
        {
           
            this.IsOverlay = true;
            this.transitionOffTime = TimeSpan.FromSeconds(0.8);
            this.transitionOnTime = TimeSpan.FromSeconds(0.8);



            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Next"));
         
            menuEntries.Add(new MenuEntry(1, "Menu"));

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);

            m_background.LoadContent(content);
 
        }

        public override void SwappedHandler()
        {
            base.SwappedHandler();
            // Each time the overlay is swapped in, the highlight goes back to the first entry.
            selectedEntry = 0;


        }

        public override void HandleInput()
        {
            base.HandleInput();

            // Ignores A and menu movement during transitions, so a press while sliding does
            // nothing.
            if (this.currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
            {
                switch (selectedEntry)
                {
                    case 0:
                        if (Guide.IsTrialMode)
                        {
                            // Trial path: level 3 skips to level 11 through the Day2 story, and
                            // level 11 ends the trial run through Day3. Both return early, so no
                            // save is made and HandleMenuInput does not run this frame.
                            if (GameManager.data.currLevel == 3)
                            {
                                GameManager.data.currLevel = 11;
                                GameManager.screens.ResetScreen("Day2");
                                GameManager.screens.SwapScreen(myName, "Day2");
                                return;
                            }
                            else if (GameManager.data.currLevel == 11)
                            {
                                // Progress goes back to a fresh game: level 1, not started, pink
                                // off, no bombs, and default gravity, speed and stone flags.
                                GameManager.data.currLevel = 1;
                                GameManager.data.gameStarted = false;

                                GameManager.screens.ResetScreen("Day3");
                                GameManager.screens.SwapScreen(myName, "Day3");

                                GameManager.data.pinkEnabled = false;

                                GameManager.data.bombs = 0;

                                GameManager.data.currLevel = 1;

                                Monkify.gravityDirection = true;
                                Monkify.speedEnabled = false;
                                Monkify.stoneEnabled = false;
                                return;

                            }
                        }

                        // Outside those trial levels, level 30 wraps to 1 and goes to MonkeyBeat
                        // without saving.
                        if (GameManager.data.currLevel == 30)
                        {
                            GameManager.data.currLevel = 1;


                            GameManager.screens.ResetScreen("MonkeyBeat");
                            GameManager.screens.SwapScreen(myName, "MonkeyBeat");
                            return;
                        }
                        else
                        {
                            // The level is advanced before swapping back to the overlaid screen
                            // and before saving, so the save holds the next level: winning level 7
                            // stores 8.
                            GameManager.data.currLevel += 1;
                            GameManager.screens.SwapScreen(myName, overlaying.myName);

                            // Saving needs a chosen storage device, non-trial mode and a signed-in
                            // main player, and the save call receives that player's gamertag.
                            if (GameManager.devices.HasSelectedStorageDevice() && !Guide.IsTrialMode)
                            {
                                if (GameManager.mainPlayer.IsSignedIn())
                                    GameManager.devices.SaveGame(GameManager.data, "JungleJam Data", GameManager.mainPlayer.Gamertag());
                            }

                        }

                        break;
                    case 1:
                        if (Guide.IsTrialMode)
                        {
                            // Same trial rules as for Next, but both cases return to a reset
                            // MainMenu instead of a story screen.
                            if (GameManager.data.currLevel == 3)
                            {
                                GameManager.data.currLevel = 11;
                                GameManager.screens.ResetScreen("MainMenu");
                                GameManager.screens.SwapScreen(myName, "MainMenu");
                                return;
                            }
                            else if (GameManager.data.currLevel == 11)
                            {
                                GameManager.data.currLevel = 1;
                                GameManager.data.gameStarted = false;
                                GameManager.screens.ResetScreen("MainMenu");
                                GameManager.screens.SwapScreen(myName, "MainMenu");

                                GameManager.data.pinkEnabled = false;

                                GameManager.data.bombs = 0;

                                GameManager.data.currLevel = 1;

                                Monkify.gravityDirection = true;
                                Monkify.speedEnabled = false;
                                Monkify.stoneEnabled = false;
                                return;

                            }
                        }

                        // "Menu" still counts the level as won, so returning to the menu does not
                        // replay it; after the last level, 30, play starts again at level 1.
                        if (GameManager.data.currLevel == 30)
                            GameManager.data.currLevel = 1;
                        else
                            GameManager.data.currLevel += 1;
                        GameManager.screens.ResetScreen("MainMenu");
                        GameManager.screens.SwapScreen(myName, "MainMenu");

                        if (GameManager.devices.HasSelectedStorageDevice() && !Guide.IsTrialMode)
                        {
                            if (GameManager.mainPlayer.IsSignedIn())
                                GameManager.devices.SaveGame(GameManager.data, "JungleJam Data", GameManager.mainPlayer.Gamertag());
                        }

                        break;
                }
            }



            // Reached when A was not pressed or after a branch ends in break; the return paths
            // above skip it.
            this.HandleMenuInput(GameManager.mainPlayer.Index);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            cam.UpdateCamera(gameTime);

            Oscillate(gameTime);

     

            this.HandleInput();
            // At level 30 the first entry reads End but keeps index 0, so A on it takes the level
            // 30 branch above.
            if (GameManager.data.currLevel == 30)
            {
                menuEntries[0] = new MenuEntry(0, "End");
            }

        }

        private void Oscillate(GameTime gameTime)
        {
            // The scale is 1 + 0.09 × sin(t), so it stays between 0.91 and 1.09, with one cycle
            // about every 6.28 s of game time.
            m_selectedScale = new Vector2(1.0f + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds) * 0.09f);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {

            base.Draw(spriteBatch, primBatch);

            if (this.currentScreenState == ScreenState.TransitionOn)
            {
                // Slides in vertically: transitionPosition 0 puts the camera at Y -217, and 1 puts
                // it at Y 360, the resting Y used while Active.
                cam.Position = new Vector2(640, (577 * transitionPosition) - 217);
            }
            if (this.currentScreenState == ScreenState.TransitionOff)
            {
                 if (toScreen is MainMenuScreen)
                {
                    // Toward the menu the camera slides left, with X going from 640 at
                    // TransitionPosition 1 to -640 at 0. The game screen underneath is told to pan
                    // right.
                    cam.Position = new Vector2(640 - (1280 * (1 - this.TransitionPosition)), 360);
                    if (overlaying is GameScreen)
                        (overlaying as GameScreen).m_dir = GameScreen.CamDirection.Right;
                }
                 else if (toScreen is DayTwoStoryScreen || toScreen is DayThreeStoryScreen || toScreen is MonkeyBeatScreen)
                {
                    // Toward a story screen or MonkeyBeat the slide goes right, reaching X 1920 at
                    // 0, which matches MonkeyBeat's entry pan. The game screen underneath pans
                    // left.
                    cam.Position = new Vector2(640 + (1280 * (1 - this.TransitionPosition)), 360);
                    if (overlaying is GameScreen)
                        (overlaying as GameScreen).m_dir = GameScreen.CamDirection.Left;
                }
                else
                     cam.Position = new Vector2(640, (577 * transitionPosition) - 217);
            }
            if (this.currentScreenState == ScreenState.Active)
            {
                cam.Position = new Vector2(640, 360);
            }

            // Updated again after the position is set here and before cam.View is passed to Begin.
            cam.UpdateCamera(gameTime);


            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);
        


            m_background.Draw(spriteBatch, new Vector2(617, 360), Color.White);
            for (int i = 0; i < this.menuEntries.Count; i++)
            {
                // Entries stack 75 apart from Y 325, so Next is at 325 and Menu at 400. The
                // selected entry is white and pulsing; the others are black at normal size.
                Vector2 Loc = new Vector2(617, 325 + 75 * i);
                if (i == selectedEntry)
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, Loc, m_selectedScale, Color.White, 0, Text.Justification.Center);
                else
                    GameManager.gameText["Medium"].Draw(menuEntries[i].EntryText, Loc, Color.Black, 0, Text.Justification.Center);
            }

            spriteBatch.End();

        }

    }
}
