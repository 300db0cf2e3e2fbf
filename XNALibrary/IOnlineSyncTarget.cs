using Microsoft.Xna.Framework.Net;

namespace XNALibrary
{
    /// <summary>
    /// Interface exposing the methods required to transmit and receive game state changes.
    /// </summary>
    public interface IOnlineSyncTarget
    {
        /// <summary>
        /// Notifies the class that a new synchronization run is about to begin.
        /// </summary>
        void startSynchronization();

        /// <summary>
        /// Notifies the class that the current synchronization run has ended.
        /// </summary>
        void endSynchronization();

        /// <summary>
        /// Notifies the class that reading and writing is about to be performed. Used to
        /// prepare the queue for the next packet (sending), or to prepare for the arrival of
        /// a new record (reading).
        /// </summary>
        void prepareForSending();

        /// <summary>
        /// Called to allow the object to serialize itself if it needs to be transmitted.
        /// </summary>
        /// <param name="writer">PacketWriter to serialize the record to.</param>
        /// <returns>True if data was written out, false if this class did not provide any.</returns>
        bool writeTransferRecord(PacketWriter writer);

        /// <summary>
        /// Called when one of this object's records has been received.
        /// </summary>
        /// <param name="reader">PacketReader with which to read the object.</param>
        /// <returns>True if the object read can be consumed, false if it should be thrown away.</returns>
        bool readTransferRecord(PacketReader reader);
    }
}
