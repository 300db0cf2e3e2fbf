/*
 * Declares the callback signatures used by game events, such as the bonus bananas' gone event.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JungleJam
{
    public delegate void BlockDiesDelegate(Block block, bool checkConnections);
    public delegate void BananaGone();
    public delegate void ObjectGone();
    public delegate void GrabbedSignDelegate(int sign);
    public delegate void PassedMidDelegate();
}
