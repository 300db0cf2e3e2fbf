using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    /// <summary>
    /// SoundCue class.
    /// </summary>
    public class SoundCue
    {
        private Vector3 position;
        public Vector3 Position 
        { 
            get {return position;}
            set {position = value;}
        }

        /// <summary>
        /// Stays null until LoadSound. The state queries, Stop, Pause and Resume check for that,
        /// but Play, SetVariable and Dispose need LoadSound to have run first.
        /// </summary>
        private Cue myCue;

        private String soundName;
        public String SoundName 
        {
            get { return soundName; }
        }

        /// <summary>
        /// Setting Position alone does not move the emitter. Only Update, Apply3D and
        /// Play(listener, pos) copy it across.
        /// </summary>
        private AudioEmitter emmitter = new AudioEmitter();

        public SoundCue(){}

        // Constructor for Sound Name
        public SoundCue(String soundName)
        {
            this.soundName = soundName;
        }

        // Constructor for just sound position.
        public SoundCue(Vector3 position)
        {
            this.position = position;
        }

        // Constructor for both sound name and position.
        public SoundCue(String soundName, Vector3 position)
        {
            this.soundName = soundName;
            this.position = position;
        }

        public void LoadSound(SoundBank bank)
        {
            // Reloading releases the held cue before replacing it.
            if (myCue != null) myCue.Dispose();
            myCue = bank.GetCue(soundName);
        }

        // Initialize the cue from the sound bank.
        public void LoadSound(SoundBank bank, string soundName)
        {
            this.soundName = soundName;
            if (myCue != null) myCue.Dispose();
            myCue = bank.GetCue(soundName);
        }

        // Updates the position of the sound in 3D space.
        public void Update()
        {
            // The cue hears the new position only at the next Apply3D or Play(listener).
            emmitter.Position = position;
        }

        // Takes the parameter Vector3 pos, and applies the 3D audio effect to the sound.
        public void Apply3D(AudioListener listener, Vector3 pos)
        {
            position = pos;
            emmitter.Position = position;
            if (myCue != null)
                myCue.Apply3D(listener, emmitter);
        }

        // Initializes and plays the sound cue.
        public SoundCue Play(AudioListener listener)
        {
            // Uses whatever position was last pushed into the emitter, which may differ from
            // Position if Update was not called after setting it.
            myCue.Apply3D(listener, emmitter);
            myCue.Play();
            return this;
        }

        // Takes the parameter Vector3 pos, and plays the sound with it's 3D effect.
        public SoundCue Play(AudioListener listener, Vector3 pos)
        {
            position = pos;
            emmitter.Position = position;
            myCue.Apply3D(listener, emmitter);
            myCue.Play();
            return this;
        }

        // Plays the sound.
        public SoundCue Play()
        {
            myCue.Play();
            return this;
        }

        // Sets the sound cues variable to the parameter value.
        public void SetVariable(string name, float value)
        {
            myCue.SetVariable(name, value);
        }

        // Stops the sound.
        public void Stop(Boolean asAuthored)
        {
            // With asAuthored true the cue ends as its authored settings dictate; with false it is
            // cut off at once.
            if (myCue != null)
            {
                if (asAuthored)
                    myCue.Stop(AudioStopOptions.AsAuthored);
                else
                    myCue.Stop(AudioStopOptions.Immediate);
            }
        }

        // Pauses the sound.
        public void Pause()
        {
            if (myCue != null)
                myCue.Pause();
        }

        // Resumes the sound.
        public void Resume()
        {
            // Does nothing unless the cue is actually paused.
            if (myCue != null && IsPaused())
                myCue.Resume();
        }

        // Disposes of the sound.
        public void Dispose()
        {
            myCue.Dispose();
        }

        // Bool to check if the sound is currently playing.
        public Boolean IsPlaying()
        {
            if (myCue != null)
                return myCue.IsPlaying;
            // Before LoadSound every state query returns false, so a sound can be neither playing
            // nor stopped.
            return false;
        }

        // Bool to check if the sound is currently stopped.
        public Boolean IsStopped()
        {
            if (myCue != null)
                return myCue.IsStopped;
            return false;
        }

        // Bool to check if the sound is currently paused.
        public Boolean IsPaused()
        {
            if (myCue != null)
                return myCue.IsPaused;
            return false;
        }

        // Bool to check if the sound is currently prepared.
        public Boolean IsPrepared()
        {
            if (myCue != null)
                return myCue.IsPrepared;
            return false;
        }

        // Bool to check if the sound is currently preparing to play.
        public Boolean IsPreparing()
        {
            if (myCue != null)
                return myCue.IsPreparing;
            return false;
        }

        // Bool to check if the sound is disposed.
        public Boolean IsDisposed()
        {
            if (myCue != null)
                return myCue.IsDisposed;
            return false;
        }
    }
}
