using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
    /// <summary>
    /// This class is instantiated as a game component. It shows the storage
    /// device selector and saves and loads game data and high scores.
    /// </summary>
    public class DeviceManager : GameComponent
    {
        /// <summary>
        /// Null until the player picks a device. Save and load calls before that land in their
        /// catch blocks.
        /// </summary>
        StorageDevice storageDevice;
        /// <summary>
        /// Set around the async selector and each save or load. The selector's callback clears it
        /// on another thread.
        /// </summary>
        bool operationPending;
        public bool OperationPending
        {
            get { return operationPending; }
        }
        public DeviceManager(Game game)
            : base(game)
        {
        }

        public void ShowStorageDevice(PlayerIndex pIndex)
        {
            // Does nothing while the Guide is showing or another operation is running, since
            // opening a second selector would throw.
            if (Guide.IsVisible || operationPending)
            {
                return;
            }

            try
            {
                operationPending = true;
                // Called with an empty state string. FindStorageDevice receives the result
                // asynchronously.
                StorageDevice.BeginShowSelector(pIndex, FindStorageDevice, "");
            }
            catch
            {
                // Any failure to show the selector just clears the flag, with no error reported.
                operationPending = false;
            }

        }

        /// <summary>
        /// Same as the player overload but lets any player choose. It returns whether the selector
        /// opened and does not check Guide.IsVisible.
        /// </summary>
        public bool ShowStorageDevice()
        {
            if (!operationPending)
            {
                try
                {
                    operationPending = true;
                    StorageDevice.BeginShowSelector(FindStorageDevice, "");
                }
                catch (Exception)
                {
                    operationPending = false;
                    return false;
                }
                return true;
            }
            return false;
        }
        private void FindStorageDevice(IAsyncResult result)
        {
            // If the player cancels, this gives null and clears any previously chosen device.
            storageDevice = StorageDevice.EndShowSelector(result);
            operationPending = false;
        }


        public void SaveGame(GameData saveData, string containerName, string fileName)
        {
            StorageContainer container = null;
            Stream stream = null;

            try
            {
                operationPending = true;
                //open container
                IAsyncResult r = storageDevice.BeginOpenContainer(containerName, null, null);
                // Blocks the calling thread until the container opens, so calling this from Update
                // stalls the frame.
                r.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                //delete the old save game
                if (container.FileExists(fileName))
                    container.DeleteFile(fileName);

                //create the file
                stream = container.CreateFile(fileName);

                //make a new serializer
                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                // XmlSerializer needs GameData to be public with a parameterless constructor.
                serializer.Serialize(stream, saveData);

                //close the file
                stream.Close();
                container.Dispose();

                operationPending = false;
            }
            catch
            {
                // Failures are swallowed, so callers cannot tell whether the save happened.
                try
                {
                    if (container != null) container.Dispose();
                    if (stream != null) stream.Close();
                    operationPending = false;
                }
                catch
                {
                    operationPending = false;
                }
            }
        }

        public GameData LoadGame(string containerName, string fileName)
        {
            StorageContainer container = null;
            Stream stream = null;

            try
            {
                operationPending = true;
                //open container
                IAsyncResult r = storageDevice.BeginOpenContainer(containerName, null, null);
                r.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                // A missing file throws here, and the caller sees null.
                stream = container.OpenFile(fileName, FileMode.Open, FileAccess.Read);

                //make a serializer
                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                // Gives null if the content does not deserialize to GameData.
                GameData saveData = serializer.Deserialize(stream) as GameData;

                stream.Close();
                container.Dispose();


                operationPending = false;

                return saveData;
            }
            catch (Exception)
            {
                try
                {
                    if (container != null) container.Dispose();
                    if (stream != null) stream.Close();
                    operationPending = false;
                }
                catch
                {
                    operationPending = false;
                }
            }
            // Only reached on failure. A null result means any error, including no device chosen.
            return null;
        }

        public bool SaveHighScore()
        {
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                operationPending = true;
                IAsyncResult r = storageDevice.BeginOpenContainer("Scores", null, null);
                r.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                //delete the old save game
                if (container.FileExists("HighScores"))
                    container.DeleteFile("HighScores");

                //create the file
                stream = container.CreateFile("HighScores");
                BinaryWriter writer = new BinaryWriter(stream);
                // The file format is whatever TopScoreListContainer.save writes. The constructor
                // that reads it must match.
                GameManager.scores.save(writer);
                writer.Close();
                stream.Close();
                container.Dispose();
                operationPending = false;
                return true;
            }
            catch
            {
                try
                {
                    if (container != null) container.Dispose();
                    if (stream != null) stream.Close();
                    operationPending = false;
                }
                catch
                {
                    operationPending = false;
                    return false;
                }
                return false;
            }
        }
        public bool LoadHighScore()
        {
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                operationPending = true;
                IAsyncResult r = storageDevice.BeginOpenContainer("Scores", null, null);
                r.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                //load the scores if the file exists
                if (container.FileExists("HighScores"))
                {
                    //open the file
                    stream = container.OpenFile("HighScores", FileMode.Open, FileAccess.Read);

                    //Read the data from the file
                    BinaryReader reader = new BinaryReader(stream);
                    // Replaces the global list entirely, so existing references keep the old one.
                    GameManager.scores = new TopScoreListContainer(reader);
                    reader.Close();
                }

                // When the file does not exist, stream is still null here and there are no scores
                // to read.
                if (stream != null) stream.Close();
                container.Dispose();
                operationPending = false;
                return true;
            }
            catch
            {
                try
                {
                    if (container != null) container.Dispose();
                    if (stream != null) stream.Close();
                    operationPending = false;
                }
                catch
                {
                    operationPending = false;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Detects if the player has selected a storage device.  This is important to check
        /// because in some games you might allow the player to enter game without having a
        /// storage device (such as in a first level tutorial) and if they try to save a game you
        /// can take them to the storage device selector screen at that point.
        /// </summary>
        public bool HasSelectedStorageDevice()
        {
            if (storageDevice != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Detects if we are still connected to select storage device.  You can unplug
        /// storage devices so it's important to know if there is one attached when trying
        /// to save/load.  Some storage devices are not detachable (full-unit memory card
        /// on console) but USB storage units CAN be removed.
        /// </summary>
        public bool StorageDeviceConnected()
        {
            if (storageDevice != null)
            {
                if (storageDevice.IsConnected)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Detects if we should show the warning screen.  This logic is to handle situations
        /// where perhaps a player had a device plugged in and hit "save" on the game, we show
        /// a warning screen to save the current game and select a storage device, but suppose
        /// after that screen appears they unplug the storage device!  The next time the screen
        /// comes up (if they navigate to it using the menus) we need to show it because they are
        /// no longer connected to a storage device.  No warning is shown while an operation is pending.
        /// </summary>
        public bool ShouldShowWarningScreen()
        {
            // Warns if no device is chosen or it was unplugged, but stays quiet while the selector
            // or a save is in progress.
            if ((!HasSelectedStorageDevice() || !StorageDeviceConnected()) && !OperationPending)
            {
                return true;
            }
            return false;
        }
    }
}
