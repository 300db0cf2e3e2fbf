// Stands in for the packet types of Microsoft.Xna.Framework.Net, the Xbox LIVE networking that
// MonoGame does not have. They appear only as parameter types, so they are just a binary writer
// and reader over a memory stream.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Writes the data of a network packet.
    /// </summary>
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }
    }

    /// <summary>
    /// Reads the data of a network packet.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }
    }
}
