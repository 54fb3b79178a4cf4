/*
 * Declares an existence check, save, update, delete and read of string content addressed by a
 * path.
 */
namespace Amt2k.Core.Services
{
    public interface ILocalStoreService
    {
        bool Exists(string path);
        void Save(string content, string path);
        void Update(string content, string path);
        void Delete(string path);
        string Read(string path);
    }
}
