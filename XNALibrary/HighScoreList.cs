using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace XNALibrary
{
    /// <summary>
    /// Scores are kept highest first. The sized constructor fills the table with `count`
    /// placeholder entries that score zero.
    /// </summary>
    public class HighScoreList
    {
        public int count;
        public List<HighScore> highScores;

        public HighScoreList(int count)
        {
            highScores = new List<HighScore>();
            this.count = count;
            //make the high score list
            for (int i = 0; i < count; i++)
            {
                highScores.Add(new HighScore(0, "---"));
            }
        }

        /// <summary>
        /// Leaves highScores null and count zero until they are assigned.
        /// </summary>
        public HighScoreList() { }

        //organizes the list
        public void Organize()
        {
            bool needsSorting;
            //list comparing
            do
            {
                needsSorting = false;
                for (int i = 0; i < highScores.Count - 1; i++)
                {
                    if (highScores[i].score < highScores[i + 1].score)
                    {
                        //swap
                        HighScore temp = highScores[i];
                        highScores[i] = highScores[i + 1];
                        highScores[i + 1] = temp;
                        needsSorting = true;
                    }
                }
            }
            while (needsSorting);
        }

        //adds a score to the list
        public bool AddScore(int score, string name)
        {
            HighScore hs = new HighScore(score, name);

            // Only the first `count` entries are compared. A new score must beat one of them
            // strictly, so a tie lands after the existing entry, and Insert pushes the lower
            // entries down and the lowest off the table.
            for (int i = 0; i < count; i++)
            {
                if (hs.score > highScores[i].score)
                {
                    highScores.Insert(i, hs);
                    highScores.RemoveAt(count);
                    return true;
                }
            }
            return false;
        }
    }

    public class HighScore
    {
        public int score;
        public string name;

        public HighScore(int score, string name)
        {
            this.score = score;
            this.name = name;
        }

        public HighScore() { }
    }
}
