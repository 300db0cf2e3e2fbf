using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    /// <summary>
    /// Plays the cues of one XACT project: sound effects by name, and one song cue that is kept so
    /// its volume and variables can be changed while it plays. XACTProject must run before any
    /// other call. The engine is updated every frame, which is what lets cues finish and loop.
    /// </summary>
    public class AudioManager : GameComponent
    {
        private AudioEngine engine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        // The last cue started under each name, so IsSoundPlaying can ask it.
        private Dictionary<string, SoundCue> sounds = new Dictionary<string, SoundCue>();

        // The song cue; its category is Music.
        private SoundCue song;

        public AudioManager(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Loads the project's settings, wave bank and sound bank from Content/folder/. The files
        /// are the XACT build's "project.xgs", "Wave Bank.xwb" and "Sound Bank.xsb", read from
        /// the executable's folder. The wave bank is loaded whole into memory.
        /// </summary>
        public void XACTProject(string folder, string project)
        {
            string path = System.IO.Path.Combine(Game.Content.RootDirectory, folder);

            engine = new AudioEngine(System.IO.Path.Combine(path, project + ".xgs"));
            waveBank = new WaveBank(engine, System.IO.Path.Combine(path, "Wave Bank.xwb"));
            soundBank = new SoundBank(engine, System.IO.Path.Combine(path, "Sound Bank.xsb"));
        }

        /// <summary>
        /// Starts a new cue of that name. The same name can play many times at once; only the
        /// newest one is remembered.
        /// </summary>
        public void PlaySound(string cueName)
        {
            SoundCue sound = new SoundCue(cueName);
            sound.LoadSound(soundBank);
            sounds[cueName] = sound.Play();
        }

        /// <summary>
        /// Whether the newest cue of that name started by PlaySound is still playing. A name never
        /// played gives false.
        /// </summary>
        public bool IsSoundPlaying(string cueName)
        {
            SoundCue sound;
            return sounds.TryGetValue(cueName, out sound) && sound.IsPlaying();
        }

        /// <summary>
        /// Stops the current song at once and starts this one. Looping is up to the cue as
        /// authored.
        /// </summary>
        public void PlaySong(string cueName)
        {
            if (song != null)
                song.Stop(false);

            song = new SoundCue(cueName);
            song.LoadSound(soundBank);
            song.Play();
        }

        /// <summary>
        /// Sets a variable of the song cue. The value is clamped to the variable's range.
        /// Needs PlaySong to have run first.
        /// </summary>
        public void SetSongVariable(string name, float value)
        {
            song.SetVariable(name, value);
        }

        /// <summary>
        /// Sets the volume of the Music category, 0 silent and 1 as authored.
        /// </summary>
        public void SongVolume(float volume)
        {
            engine.GetCategory("Music").SetVolume(volume);
        }

        /// <summary>
        /// Sets the volume of every sound in the named category, 0 silent and 1 as authored.
        /// </summary>
        public void SoundVolumeAll(string category, float volume)
        {
            engine.GetCategory(category).SetVolume(volume);
        }

        /// <summary>
        /// Updates the audio engine.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            engine.Update();

            base.Update(gameTime);
        }
    }
}
