using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A texture drawn centred on a point, either as one image or as a sheet of animation frames
    /// laid out in rows and columns and read row by row.
    /// </summary>
    public class Sprite
    {
        #region Fields

        /// <summary>
        /// The loaded texture. Copies share it with the sprite they were made from.
        /// </summary>
        private Texture2D texture;

        private string assetName;

        /// <summary>
        /// Sheet layout. Frames are read row by row, so the column count and the frame size place
        /// every frame. A single image is one frame whose size is taken from the texture when it
        /// loads.
        /// </summary>
        private int columns = 1;
        private int frameWidth;
        private int frameHeight;
        private int frameCount = 1;

        private float fps;
        private float currFrame;

        /// <summary>
        /// Loops left to play. A negative count loops for ever, which is how a sprite that was
        /// never played runs; zero holds the sprite still.
        /// </summary>
        private int loopNumber = -1;

        /// <summary>
        /// When set, the sprite stays on its last frame once its loops are used up instead of going
        /// back to the first.
        /// </summary>
        private bool holdLastFrame;

        private Vector2 position;
        private Vector2 scale = Vector2.One;
        private Vector2 origin;
        private float rotation;
        private SpriteEffects effect = SpriteEffects.None;
        private Color color = Color.White;
        private float opacity = 1f;

        #endregion

        #region Properties

        /// <summary>
        /// The name the texture is loaded by.
        /// </summary>
        public string AssetName
        {
            get { return assetName; }
            set { assetName = value; }
        }

        /// <summary>
        /// Where Draw without a position puts the centre of the sprite.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// 1 draws a frame at its own size.
        /// </summary>
        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// The point of the frame placed on the draw position, and the point it turns around.
        /// Loading sets it to the centre of a frame; SetOrigin moves it.
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
        }

        /// <summary>
        /// The turn of the sprite around its origin, in radians.
        /// </summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public SpriteEffects Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        /// <summary>
        /// A tint multiplied with the colour passed to Draw. White leaves that colour as it is.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Multiplies the drawn colour, alpha included: 1 is solid, 0 is invisible.
        /// </summary>
        public float Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        /// <summary>
        /// Frames per second of the animation.
        /// </summary>
        public float FPS
        {
            get { return fps; }
            set { fps = value; }
        }

        /// <summary>
        /// The frame shown, counted row by row from 0. The whole part picks the frame.
        /// </summary>
        public float CurrFrame
        {
            get { return currFrame; }
            set { currFrame = value; }
        }

        /// <summary>
        /// Loops left to play: 0 once the loops asked for by Play are done, negative while the
        /// sprite loops for ever.
        /// </summary>
        public int LoopNumber
        {
            get { return loopNumber; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a sprite with no asset; give it one through AssetName or LoadContent.
        /// </summary>
        public Sprite()
        {
        }

        /// <summary>
        /// Creates a single image sprite.
        /// </summary>
        /// <param name="asset">The texture's asset name</param>
        public Sprite(string asset)
        {
            assetName = asset;
        }

        /// <summary>
        /// Creates an animated sprite from a sheet of equal frames read row by row.
        /// </summary>
        /// <param name="asset">The texture's asset name</param>
        /// <param name="rows">Rows of frames in the sheet</param>
        /// <param name="columns">Frames in each row</param>
        /// <param name="frameWidth">Width of one frame in pixels</param>
        /// <param name="frameHeight">Height of one frame in pixels</param>
        /// <param name="frameCount">Frames used, which can be fewer than rows times columns</param>
        /// <param name="fps">Frames per second</param>
        public Sprite(string asset, int rows, int columns, int frameWidth, int frameHeight, int frameCount, float fps)
        {
            assetName = asset;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameCount = frameCount;
            this.fps = fps;
        }

        /// <summary>
        /// Returns a new sprite that shares the texture of the given one and copies all its other
        /// values, so the copy can be moved, scaled and animated on its own. A copy of a sprite not
        /// yet loaded can load itself.
        /// </summary>
        /// <param name="copy">The sprite to copy</param>
        /// <returns>the new copy</returns>
        public static Sprite Copy(Sprite copy)
        {
            // Every field is a value or a string except the texture, which is meant to be shared.
            return (Sprite)copy.MemberwiseClone();
        }

        #endregion

        #region Loading

        /// <summary>
        /// Loads the texture named by AssetName. Scale, rotation and effect set before are kept; the
        /// origin is set to the centre of a frame.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(assetName);

            // A single image is one frame the size of the whole texture.
            if (frameWidth == 0)
                frameWidth = texture.Width;
            if (frameHeight == 0)
                frameHeight = texture.Height;

            origin = new Vector2(frameWidth / 2f, frameHeight / 2f);
        }

        /// <summary>
        /// Loads the named texture and keeps that name as the sprite's asset.
        /// </summary>
        public void LoadContent(ContentManager content, string asset)
        {
            assetName = asset;
            LoadContent(content);
        }

        /// <summary>
        /// Moves the origin to a point of the frame, in pixels from its top left corner.
        /// </summary>
        public void SetOrigin(float x, float y)
        {
            origin = new Vector2(x, y);
        }

        #endregion

        #region Animation

        /// <summary>
        /// Starts the animation from the first frame. Play(0) holds the sprite still on it.
        /// </summary>
        /// <param name="loops">How many times to run through the frames</param>
        public void Play(int loops)
        {
            Play(loops, false);
        }

        /// <summary>
        /// Starts the animation from the first frame.
        /// </summary>
        /// <param name="loops">How many times to run through the frames</param>
        /// <param name="holdLastFrame">True to stay on the last frame when the loops are done,
        /// false to go back to the first</param>
        public void Play(int loops, bool holdLastFrame)
        {
            currFrame = 0;
            loopNumber = loops;
            this.holdLastFrame = holdLastFrame;
        }

        /// <summary>
        /// Advances the frames at FPS and counts each pass through the last frame off the loops
        /// left. Does nothing once no loops are left.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (loopNumber == 0)
                return;

            currFrame += fps * (float)gameTime.ElapsedGameTime.TotalSeconds;

            while (currFrame >= frameCount)
            {
                if (loopNumber > 0)
                    loopNumber--;

                if (loopNumber == 0)
                {
                    currFrame = holdLastFrame ? frameCount - 1 : 0;
                    break;
                }

                currFrame -= frameCount;
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the current frame centred on Position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            Draw(spriteBatch, position, color);
        }

        /// <summary>
        /// Draws the current frame with its origin on the given point, with the sprite's rotation,
        /// scale and effect. Position is left as it is.
        /// </summary>
        /// <param name="position">Where the origin is drawn</param>
        /// <param name="color">The colour, tinted by Color and faded by Opacity</param>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            int frame = (int)currFrame;
            Rectangle source = new Rectangle((frame % columns) * frameWidth, (frame / columns) * frameHeight, frameWidth, frameHeight);

            Color drawColor = new Color(color.ToVector4() * this.color.ToVector4()) * opacity;

            spriteBatch.Draw(texture, position, source, drawColor, rotation, origin, scale, effect, 0f);
        }

        #endregion
    }
}
