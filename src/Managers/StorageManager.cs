/*
 * Saves and loads text files in a named container on an XNA storage device chosen by the player.
 * ShowSelectStorageDevice starts the device picker asynchronously, and its callback records the
 * chosen device. Until a device is chosen, or while it is disconnected, Save does nothing and Load
 * returns null. Each save or load opens the container, blocks until it is ready, and disposes it
 * afterwards.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace ChalkboardParkour.Managers
{
    public static class StorageManager
    {
        private static IAsyncResult _storageSelector;
        private static StorageDevice _storageDevice;

        public static bool DeviceIsSelected { get { return _storageDevice != null; } }

        public static void ShowSelectStorageDevice()
        {
            // The device arrives through OnStorageDeviceSelected rather than through the stored
            // result.
            _storageSelector = StorageDevice.BeginShowSelector(PlayerIndex.One,
                                                                  OnStorageDeviceSelected,
                                                                  null);
        }

        public static void OnStorageDeviceSelected(IAsyncResult result)
        {
            // Runs when the picker completes; if no device was chosen, DeviceIsSelected stays
            // false.
            _storageDevice = StorageDevice.EndShowSelector(result);
        }

        public static void Save(string filename, string content)
        {
            if (_storageDevice != null && _storageDevice.IsConnected)
                DoSave(_storageDevice, filename, content);
        }

        private static void DoSave(StorageDevice device, string filename, string content)
        {
            IAsyncResult asyncResult = device.BeginOpenContainer("ChalkboardParkour", null, null);
            // Blocks the calling thread until the container opens, which makes saving synchronous.
            asyncResult.AsyncWaitHandle.WaitOne();

            using (StorageContainer container = device.EndOpenContainer(asyncResult))
            {
                asyncResult.AsyncWaitHandle.Close();
                // Deletes any existing file first so the file is written from scratch.
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using (Stream stream = container.CreateFile(filename))
                {
                    // Disposing the writer flushes the text into the stream before the container
                    // is closed.
                    using (StreamWriter writer = new StreamWriter(stream))
                        writer.Write(content);
                }
            }
        }

        public static string Load(string filename)
        {
            if (_storageDevice != null && _storageDevice.IsConnected)
                return DoLoad(_storageDevice, filename);
            return null;
        }

        private static string DoLoad(StorageDevice device, string filename)
        {
            IAsyncResult response = device.BeginOpenContainer("ChalkboardParkour", null, null);
            response.AsyncWaitHandle.WaitOne();

            using (var container = device.EndOpenContainer(response))
            {
                response.AsyncWaitHandle.Close();

                // A missing file returns null, the same result as having no device.
                if (!container.FileExists(filename))
                    return null;

                using (var stream = container.OpenFile(filename, FileMode.Open))
                {
                    // Reads the whole file into one string.
                    using (var reader = new StreamReader(stream))
                        return reader.ReadToEnd();
                }
            }
        }
    }
}
