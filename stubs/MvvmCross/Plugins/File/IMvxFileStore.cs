// Stand-in for MvvmCross 3's File plugin (Cirrious.MvvmCross.Plugins.File.IMvxFileStore): text files by a relative
// path. MvxFileStore keeps them in a folder given by the setup.
using System.IO;

namespace Cirrious.MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        bool Exists(string path);
        bool TryReadTextFile(string path, out string contents);
        void WriteFile(string path, string contents);
        void DeleteFile(string path);
    }

    public class MvxFileStore : IMvxFileStore
    {
        private readonly string _folder;

        public MvxFileStore(string folder)
        {
            _folder = folder;
        }

        private string FullPath(string path)
        {
            return Path.Combine(_folder, path);
        }

        public bool Exists(string path)
        {
            return System.IO.File.Exists(FullPath(path));
        }

        public bool TryReadTextFile(string path, out string contents)
        {
            contents = Exists(path) ? System.IO.File.ReadAllText(FullPath(path)) : null;
            return contents != null;
        }

        public void WriteFile(string path, string contents)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
            System.IO.File.WriteAllText(FullPath(path), contents);
        }

        public void DeleteFile(string path)
        {
            System.IO.File.Delete(FullPath(path));
        }
    }
}
