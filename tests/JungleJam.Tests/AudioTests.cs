/*
 * Drives the game's audio manager on the game thread through GameHost, then checks the result by
 * reading private fields of the manager and of MonoGame's audio objects through reflection. The
 * Game collection shares the one running game and keeps these tests from running in parallel.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using XNALibrary;
using Xunit;

namespace JungleJam.Tests
{
    [Collection("Game")]
    public class AudioTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// GetField returns null for a renamed or missing field, so a mismatch shows up as a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        [Fact]
        public void SoundCueIsPlayingUntilItEnds()
        {
            // The placeholder sounds last 0.25 s.
            Assert.True(GameHost.Run(() =>
            {
                GameManager.audio.PlaySound("Monkey");
                return GameManager.audio.IsSoundPlaying("Monkey");
            }));

            // The sound must stop within 120 frames, or Until throws TimeoutException.
            GameHost.Until(() => !GameManager.audio.IsSoundPlaying("Monkey"), 120);
        }

        [Fact]
        public void SongLoopsAndTakesMusicSpeed()
        {
            GameHost.Run(() =>
            {
                GameManager.audio.PlaySong("Digya");
                GameManager.audio.SetSongVariable("MusicSpeed", 75f);
            });
            // About a second: several times the length of the placeholder song's 0.25 s wave.
            GameHost.Frames(60);

            // Reads the manager's song field, then that SoundCue's myCue.
            Cue song = GameHost.Run(() => Field<Cue>(Field<SoundCue>(GameManager.audio, "song"), "myCue"));
            Assert.True(GameHost.Run(() => song.IsPlaying));
            Assert.Equal(75f, GameHost.Run(() => song.GetVariable("MusicSpeed")));
        }

        [Fact]
        public void VolumeCallsSetMusicAndDefaultCategories()
        {
            GameHost.Run(() =>
            {
                GameManager.audio.SongVolume(0.25f);
                GameManager.audio.SoundVolumeAll("Default", 0.75f);
            });

            AudioEngine engine = Field<AudioEngine>(GameManager.audio, "engine");
            // Element 0 of a category's private _volume array holds the volume that was set.
            Assert.Equal(0.25f, Field<float[]>(engine.GetCategory("Music"), "_volume")[0]);
            Assert.Equal(0.75f, Field<float[]>(engine.GetCategory("Default"), "_volume")[0]);
        }
    }
}
