// Stands in for Microsoft.Xna.Framework.Storage, the Xbox 360 storage device and its save
// containers, which MonoGame does not have. There is one device, chosen at once; each container
// is a folder named after it under the save root, and its files are real files.
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Stubs;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The one storage device: the save root folder. That folder is taken from the
    /// JUNGLEJAM_SAVE_ROOT environment variable when set (tests point it at a temporary folder),
    /// otherwise it is JungleJam in the user's local application data folder.
    /// </summary>
    public sealed class StorageDevice
    {
        /// <summary>
        /// Names the environment variable that overrides the save root.
        /// </summary>
        const string SaveRootVariable = "JUNGLEJAM_SAVE_ROOT";

        static StorageDevice device = new StorageDevice();

        StorageDevice()
        {
        }

        /// <summary>
        /// Picks the one device at once for the player and calls back before returning.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        /// <summary>
        /// Picks the one device at once and calls back before returning.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Finish(device, callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedAsyncResult)result).Answer;
        }

        /// <summary>
        /// The device is a folder on this machine, so it cannot be unplugged.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens (creating if needed) the container folder named displayName under the save root.
        /// The result is already complete and its wait handle signalled.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string root = Environment.GetEnvironmentVariable(SaveRootVariable);
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JungleJam");

            StorageContainer container = new StorageContainer(Path.Combine(root, displayName));
            return CompletedAsyncResult.Finish(container, callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedAsyncResult)result).Answer;
        }
    }

    /// <summary>
    /// A save container: a folder whose files are named as the game names them.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        /// <summary>
        /// Creates the file, or empties it if it exists, for writing.
        /// </summary>
        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        /// <summary>
        /// Opens the file; with FileMode.Open a missing file throws FileNotFoundException.
        /// </summary>
        public Stream OpenFile(string file, FileMode mode, FileAccess access)
        {
            return File.Open(Path.Combine(folder, file), mode, access);
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        /// <summary>
        /// Nothing is held open by the container itself; its streams are closed by their users.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
