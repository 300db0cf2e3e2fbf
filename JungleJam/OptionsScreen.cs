/*
 * Runs an options menu with sliders for music volume, sound volume and cursor speed, plus a New
 * Game entry. Entries 0 to 2 add the thumbstick's X value to their slider each update, clamp it to
 * 0..1 and apply it at once to the audio system or to GameManager.data.cursorSpeed. B starts the
 * toucan flying, and when it passes mid-screen the screen swaps to MainMenu. A on New Game swaps
 * to "Reset". Draw moves the camera for transitions, including while a ResetGameScreen overlay
 * comes on, and draws the toucan in a separate batch without the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace JungleJam
{
    public class OptionsScreen : MenuScreen
    {
        private Sprite background = new Sprite("Options//background");
        private Sprite m_sliderTexture = new Sprite("Options//slider");
        private Sprite m_highlightTexture = new Sprite("Options//slider with glow");
        private Slider m_music;
        private Slider m_sound;
        private Slider m_cursor;

        private Toucan m_toucan = new Toucan();

        private Camera2D cam = new Camera2D(new Vector2(640, 360));

        public OptionsScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.Hidden;

            transitionOffTime = TimeSpan.FromSeconds(.8);
            transitionOnTime = TimeSpan.FromSeconds(.8);

            // Starting values are 0.5, 0.5 and 0.8. Each slider gets its own Sprite.Copy of the
            // textures, so selecting one highlights only that slider.
            m_music = new Slider(.5f, 600, new Vector2(720, 170), Sprite.Copy(m_sliderTexture), Sprite.Copy(m_highlightTexture));
            m_sound = new Slider(.5f, 600, new Vector2(720, 314), Sprite.Copy(m_sliderTexture), Sprite.Copy(m_highlightTexture));
            m_cursor = new Slider(.8f, 600, new Vector2(720, 458), Sprite.Copy(m_sliderTexture), Sprite.Copy(m_highlightTexture));

            menuEntries = new List<MenuEntry>();
            // Entries 0 to 2 only index the sliders, which is why their text is empty. Only entry
            // 3's text is drawn.
            menuEntries.Add(new MenuEntry(0, ""));
            menuEntries.Add(new MenuEntry(1, ""));
            menuEntries.Add(new MenuEntry(2, ""));
            menuEntries.Add(new MenuEntry(3, "New Game"));

            // Applied in the constructor so the defaults take effect before the screen is first
            // shown. A cursor value of 0.8 gives a cursorSpeed of 8.
            GameManager.audio.SongVolume(m_music.GetValue());
            GameManager.audio.SoundVolumeAll("Default", m_sound.GetValue());
            GameManager.data.cursorSpeed = m_cursor.GetValue() * 10;

            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }

        void m_toucan_m_passedMid()
        {
            GameManager.screens.ResetScreen("MainMenu");
            GameManager.screens.SwapScreen(myName, "MainMenu", myName);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent();

            background.LoadContent(content);

            m_music.LoadContent(content);
            m_sound.LoadContent(content);
            m_cursor.LoadContent(content);

            m_toucan.LoadContent(content);
        }

        public override void HandleInput()
        {
            // While transitioning or hidden, sliders, B and A are all ignored.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.B) || GameManager.input.KeyPressed(Keys.B))
            {
                m_toucan.ChangeBehavior(new ToucanFlyRightBehavior(m_toucan));
            }

            if (selectedEntry == 0)
            {
                m_music.SetSelected(true);
                m_sound.SetSelected(false);
                m_cursor.SetSelected(false);

                // With a stick reading of 1, each update adds 0.01, so music climbs from 0.5 to 1
                // in 50 updates.
                float music = m_music.GetValue() + GameManager.input.ThumbStickPositionX(GameManager.mainPlayer.Index, false) * .01f;
                m_music.SetValue(music);
                // SetValue does not clamp, so the value is clamped to 0..1 here.
                if (m_music.GetValue() <= 0)
                    m_music.SetValue(0);
                if (m_music.GetValue() >= 1)
                    m_music.SetValue(1);

                GameManager.audio.SongVolume(m_music.GetValue());
            }

            if (selectedEntry == 1)
            {
                m_music.SetSelected(false);
                m_sound.SetSelected(true);
                m_cursor.SetSelected(false);

                float sound = m_sound.GetValue() + GameManager.input.ThumbStickPositionX(GameManager.mainPlayer.Index, false) * .01f;
                m_sound.SetValue(sound);
                if (m_sound.GetValue() <= 0)
                    m_sound.SetValue(0);
                if (m_sound.GetValue() >= 1)
                    m_sound.SetValue(1);

                GameManager.audio.SoundVolumeAll("Default", m_sound.GetValue());
            }

            if (selectedEntry == 2)
            {
                m_music.SetSelected(false);
                m_sound.SetSelected(false);
                m_cursor.SetSelected(true);

                float cursor = m_cursor.GetValue() + GameManager.input.ThumbStickPositionX(GameManager.mainPlayer.Index, false) * .01f;
                m_cursor.SetValue(cursor);
                if (m_cursor.GetValue() <= 0)
                    m_cursor.SetValue(0);
                if (m_cursor.GetValue() >= 1)
                    m_cursor.SetValue(1);

                // Maps the 0..1 slider onto a cursor speed of 0..10.
                GameManager.data.cursorSpeed = m_cursor.GetValue() * 10;
            }

            if (selectedEntry == 3)
            {
                m_music.SetSelected(false);
                m_sound.SetSelected(false);
                m_cursor.SetSelected(false);

                if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.mainPlayer.Index, Buttons.A))
                    GameManager.screens.SwapScreen(myName, "Reset");
            }

            // Base input handling runs last and only while Active, because of the early return
            // above.
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            HandleInput();
            // Runs after HandleInput, so a change of selection affects the sliders only from the
            // next update.
            HandleMenuInput(GameManager.mainPlayer.Index);
            cam.UpdateCamera(gameTime);

            m_toucan.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, primBatch);

            // TransitionPosition 0 puts the camera at x = 1920 and 1 at x = 640. TransitionOff
            // uses 1920 − 1280 × position, so it also moves toward 1920 as the position falls.
            if (currentScreenState == ScreenState.TransitionOn)
                cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);

            if (currentScreenState == ScreenState.TransitionOff)
                cam.Position = new Vector2(1920 - 1280 * TransitionPosition, 360);

            if (currentScreenState == ScreenState.Overlayed)
            {
                // While a ResetGameScreen comes on over this screen, its transition position is
                // copied here so this camera pans in step with it.
                if (overlayedBy is ResetGameScreen)
                {
                    if (overlayedBy.CurrentScreenState == ScreenState.TransitionOn)
                    {
                        TransitionPosition = overlayedBy.TransitionPosition;
                        cam.Position = new Vector2(640 + 1280 * (1 - TransitionPosition), 360);
                        cam.UpdateCamera(gameTime);
                    }
                }
            }

            if (currentScreenState == ScreenState.Active)
                cam.Position = new Vector2(640, 360);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, cam.View);

            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            m_music.Draw(spriteBatch);
            m_sound.Draw(spriteBatch);
            m_cursor.Draw(spriteBatch);

            // Only New Game is drawn as text. It is yellow when selected and white otherwise.
            if(selectedEntry == 3)
                GameManager.gameText["Medium"].Draw(menuEntries[3].EntryText, new Vector2(716, 550), new Vector2(.75f), Color.Yellow, 0, Text.Justification.Center);
            else
                GameManager.gameText["Medium"].Draw(menuEntries[3].EntryText, new Vector2(716, 550), new Vector2(.75f), Color.White, 0, Text.Justification.Center);

            spriteBatch.End();

            spriteBatch.Begin();
            m_toucan.Draw(spriteBatch);
            spriteBatch.End();
        }

        public override void Reset()
        {
            // Selection returns to the music slider and the toucan is replaced. Slider values and
            // the settings they set are kept.
            base.Reset();

            selectedEntry = 0;
            m_toucan = new Toucan();
            m_toucan.LoadContent(content);
            m_toucan.m_passedMid += new PassedMidDelegate(m_toucan_m_passedMid);
        }
    }
}
