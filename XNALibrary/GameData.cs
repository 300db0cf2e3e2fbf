using System.Xml.Serialization;

namespace XNALibrary
{
    /* Sets up and contains all global data to be saved/loaded */
    public class GameData
    {
        public float cursorSpeed = 0;
        public int currLevel = 1;
        public int score = 0;
        public int bombs = 0;
        /// <summary>
        /// Bomb odds: GameScreen makes a new block a bomb when Random.Next(bombRatio) <= 1, so lower
        /// is more often. Levels set it from 400 down to 100.
        /// </summary>
        public int bombRatio = 500;
        public bool pinkEnabled = false;
        public bool turqEnabled = false;
        public bool greenEnabled = false;
        public bool bombsEnabled = false;
        public bool gameStarted = false;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild saved data.
        /// </summary>
        public GameData()
        {
        }
    }
}
