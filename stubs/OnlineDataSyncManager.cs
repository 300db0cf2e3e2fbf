// Stands in for OnlineDataSyncManager, outside code that shared high scores with other players
// over Xbox LIVE. That service cannot be reached here, so it does nothing.
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Would synchronize data with other consoles over Xbox LIVE; here it only exists.
    /// </summary>
    public class OnlineDataSyncManager : GameComponent
    {
        /// <summary>
        /// The game passes 0 for the first argument; nothing here uses it.
        /// </summary>
        public OnlineDataSyncManager(int id, Game game)
            : base(game)
        {
        }
    }
}
