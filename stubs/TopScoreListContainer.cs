// Stands in for TopScoreListContainer, outside code that held the game's high score lists.
// This replacement holds the lists and writes and reads them in a binary format of its own.
using System.Collections.Generic;
using System.IO;

namespace XNALibrary
{
    /// <summary>
    /// One line of a top score list.
    /// </summary>
    public class TopScoreEntry
    {
        public string gamertag;
        public int score;

        public TopScoreEntry(string gamertag, int score)
        {
            this.gamertag = gamertag;
            this.score = score;
        }
    }

    /// <summary>
    /// A set of top score lists, each meant to hold up to maxSize entries.
    /// </summary>
    public class TopScoreListContainer
    {
        public int maxSize;
        public List<TopScoreEntry>[] lists;

        /// <summary>
        /// Makes listCount empty lists.
        /// </summary>
        public TopScoreListContainer(int listCount, int maxSize)
        {
            this.maxSize = maxSize;
            lists = new List<TopScoreEntry>[listCount];
            for (int i = 0; i < listCount; i++)
                lists[i] = new List<TopScoreEntry>();
        }

        /// <summary>
        /// Reads the lists back as save wrote them.
        /// </summary>
        public TopScoreListContainer(BinaryReader reader)
            : this(reader.ReadInt32(), reader.ReadInt32())
        {
            foreach (List<TopScoreEntry> list in lists)
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                    list.Add(new TopScoreEntry(reader.ReadString(), reader.ReadInt32()));
            }
        }

        /// <summary>
        /// Writes the number of lists, the size limit, then each list's count and entries.
        /// </summary>
        public void save(BinaryWriter writer)
        {
            writer.Write(lists.Length);
            writer.Write(maxSize);
            foreach (List<TopScoreEntry> list in lists)
            {
                writer.Write(list.Count);
                foreach (TopScoreEntry entry in list)
                {
                    writer.Write(entry.gamertag);
                    writer.Write(entry.score);
                }
            }
        }
    }
}
