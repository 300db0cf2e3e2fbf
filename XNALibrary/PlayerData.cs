/*
 * Holds one local player's index, difficulty and profile, and answers sign-in questions by looking
 * up Gamer.SignedInGamers for that index. Every query reads Gamer.SignedInGamers again on each
 * call and caches nothing. The scans in SignedInGamer, IsSignedIn and the privilege checks return
 * false or null when no gamer has the matching PlayerIndex.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    public class PlayerData
    {
        PlayerIndex index;
        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }

        int difficulty;
        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        GamerProfile profile;
        public GamerProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        public string Gamertag()
        {
            // Indexes SignedInGamers directly by PlayerIndex and returns null when no gamer is
            // signed in at that index.
            if (Gamer.SignedInGamers[index] != null)
                return Gamer.SignedInGamers[index].Gamertag;
            else
                return null;
        }

        /// <summary>
        /// Only the index is set here; Difficulty stays 0 and Profile stays null until they are
        /// assigned.
        /// </summary>
        public PlayerData(PlayerIndex index)
        {
            this.index = index;
        }

        /// <summary>
        /// This method returns the signed in gamer of the calling player, or
        /// null if the player is not signed in.
        /// </summary>
        public SignedInGamer SignedInGamer()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    return gamer;
                }
            }
            return null;
        }

        /// <summary>
        /// This method checks if the calling player is currently signed in.
        /// </summary>
        public bool IsSignedIn()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsSignedInToLive()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    // A signed-in player who is not on Live gives false here, the same as a player
                    // who is not signed in at all.
                    return gamer.IsSignedInToLive;
                }
            }
            return false;
        }

        public bool IsAllowedOnlineSessions()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    // Privileges are read only for the matching gamer, and the loop returns at the
                    // first match either way, so later gamers are never checked.
                    if (gamer.Privileges.AllowOnlineSessions)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        public bool IsAbleToPurchaseContent()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                {
                    if (gamer.Privileges.AllowPurchaseContent)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }
    }
}
