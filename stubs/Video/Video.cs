// Stands in for MonoGame's Microsoft.Xna.Framework.Media.Video and VideoPlayer, which throw on
// DesktopGL, and for the missing company video. It is compiled into the game itself, so these
// types take the place of MonoGame's. "Company Intro.xnb" (made by
// JungleJam/Content/make_placeholders.py) names VideoReader and holds only the video's length;
// the player shows a black frame for that long and then reports Stopped, as after the real video.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A video with no pictures: its length and the one blank frame it shows.
    /// </summary>
    public sealed class Video
    {
        internal TimeSpan duration;
        internal Texture2D frame;
    }

    /// <summary>
    /// Plays a Video by the clock: Playing for the video's length after Play, Stopped otherwise.
    /// </summary>
    public sealed class VideoPlayer
    {
        Video video;
        readonly Stopwatch clock = new Stopwatch();

        /// <summary>
        /// Playing from Play until the video's length has passed, then Stopped.
        /// </summary>
        public MediaState State
        {
            get
            {
                if (video == null || clock.Elapsed >= video.duration)
                    return MediaState.Stopped;
                return MediaState.Playing;
            }
        }

        /// <summary>
        /// Starts the video from its beginning.
        /// </summary>
        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        /// <summary>
        /// The current frame, which is always the video's blank frame.
        /// </summary>
        public Texture2D GetTexture()
        {
            return video.frame;
        }
    }

    /// <summary>
    /// Reads the Video from "Company Intro.xnb": an int of milliseconds. The frame is one black
    /// pixel, which the screen stretches over the whole picture.
    /// </summary>
    public sealed class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            Video video = new Video();
            video.duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            video.frame = new Texture2D(graphics.GraphicsDevice, 1, 1);
            video.frame.SetData(new[] { Color.Black });
            return video;
        }
    }
}
