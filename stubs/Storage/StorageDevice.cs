// Stands in for XNA's Microsoft.Xna.Framework.Storage (MonoGame has none); it is not that library.
// As on the PC, the one storage device is a folder: a container is a folder named after it under the
// per-user data folder (LocalApplicationData: $XDG_DATA_HOME, else ~/.local/share), holding real files.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private StorageDevice()
        {
        }

        public bool IsConnected { get { return true; } }

        /// <summary>There is one device, so the selector completes at once and calls back.</summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.FromResult(new StorageDevice());
            if (callback != null) callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                                                    Environment.SpecialFolderOption.Create);
            IAsyncResult result = Task.FromResult(new StorageContainer(Path.Combine(root, displayName)));
            if (callback != null) callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string _folder;

        internal StorageContainer(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file) { return File.Exists(Path.Combine(_folder, file)); }
        public void DeleteFile(string file) { File.Delete(Path.Combine(_folder, file)); }
        public Stream CreateFile(string file) { return File.Create(Path.Combine(_folder, file)); }
        public Stream OpenFile(string file, FileMode mode) { return File.Open(Path.Combine(_folder, file), mode); }

        public void Dispose()
        {
        }
    }
}
