//This screen plays a video once and then swaps to the title screen.
//The screen has the standard screen code stripped to put up a clean video yet
//Still get the same behavior that is part of the code like the ScreenManager.

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XNALibrary;
#endregion

namespace JungleJam
{
    /// <summary>
    /// Plays the studio video once, then swaps to the title screen; it draws the last video frame
    /// while fading out.
    /// </summary>
    public class CompanyIntroScreen : Screen
    {
        //The members needed to playout the screen is a video player to play the video
        //the video to playout and the texture2d to grab and draw the video to the screen
        public VideoPlayer player;
        public Video companyVideo;
        public Texture2D companyVideoTexture;
        public Rectangle videoRect;

        private bool videoStarted = false;//Keeps the video from being played again and its last frame drawn

        public CompanyIntroScreen(ScreenManager screenMan)
            : base(screenMan)
        {
        }
        
        public override void Initialize()
        {
            // Set here rather than waiting for a transition so the video can start as soon as the
            // screen plays.
            CurrentScreenState = ScreenState.Active;//Ensure that the screen is set correctly to let work on it
            // Three seconds of fade after the swap, during which the last grabbed frame stays on
            // screen.
            transitionOffTime = TimeSpan.FromSeconds(3);

            base.Initialize();
        }


        public override void LoadContent(ContentManager content)
        {
            companyVideo = GameManager.content.Load<Video>("Company Intro");
            player = new VideoPlayer();
            // Fixed to a 1280x720 back buffer; other resolutions will crop or leave borders.
            videoRect = new Rectangle(0, 0, 1280, 720);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            if (player != null)
            {
                //When the current screen is playing, the play is active, and the video hasn't been played, play the video
                if ((currentScreenState == ScreenState.Active) && (player.State == MediaState.Stopped) && !(videoStarted))
                {
                    player.Play(companyVideo);
                }

                if (player.State == MediaState.Playing)
                {

                    // Set once the player reports Playing, so the stopped state after the video is
                    // not taken as a reason to play it again.
                    videoStarted = true;
                }

                //When the video has stopped, transition off the screen
                if ((currentScreenState == ScreenState.Active) && (player.State == MediaState.Stopped))
                {
                    GameManager.screens.SwapScreen("CompanyIntro", "Title", "CompanyIntro");
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            spriteBatch.Begin();
            if (player != null)
            {
                if (!(player.State == MediaState.Stopped))
                {
                    // The texture is kept in a field so the stopped branch below can keep drawing
                    // the final frame.
                    companyVideoTexture = player.GetTexture();
                    spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * this.TransitionPosition);
                }
                else if ((player.State == MediaState.Stopped) && (videoStarted))
                {
                    // After playback the player gives no texture, so the last grabbed frame is
                    // reused for the fade.
                    spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * this.TransitionPosition);
                }
            }
            
            spriteBatch.End();
            base.Draw (spriteBatch, primBatch, gameTime);
        }

    }
}
