/*
 * Wraps the MvvmCross file store to save, replace, delete and read text files by path, tracing
 * each step. Save writes new files directly and sends existing ones through Update, which deletes
 * and then rewrites. Errors are logged with Mvx.Error rather than thrown, so callers cannot tell a
 * failed write from a successful one.
 */
using System;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Plugins.File;

namespace Amt2k.Core.Services
{
    public class LocalStoreService : ILocalStoreService
    {
        private IMvxFileStore _fileStore;

        public LocalStoreService()
        {
            // Resolved at construction, so IMvxFileStore must be registered before this service is
            // created.
            _fileStore = Mvx.Resolve<IMvxFileStore>();
        }

        public bool Exists(string path)
        {
            return _fileStore.Exists(path);
        }

        public void Save(string content, string path)
        {
            try
            {
                var exists = Exists(path);

                // The literal text null, which is what JSON serialization of a null object gives,
                // is not written, so any earlier file at the path is kept.
                if (content != "null")
                {
                    if (exists)
                        Update(content, path);
					else
						_fileStore.WriteFile(path, content);

                   Mvx.Trace("Content saved {0} - {1}", path, content);
                }
                else
                {
                   Mvx.Trace("Content not saved {0} - {1}", path, content);
                }
                
            }
            catch (Exception err)
            {
                Mvx.Error(err.Message);
            }
        }

        public void Update(string content, string path)
        {
            try
            {
                // The old file is removed first so the write starts from an empty file.
                Delete(path);
                _fileStore.WriteFile(path, content);

                Mvx.Trace("Updated saved {0} - {1}", path, content);

            }
            catch (Exception err)
            {
                Mvx.Error(err.Message);
            }      
        }

        public void Delete(string path)
        {
            try
            {
                _fileStore.DeleteFile(path);

                Mvx.Trace("Content deletead {0}", path);
            }
            catch (Exception err)
            {
                Mvx.Error(err.Message);
            }
        }

        public string Read(string path)
        {
            var jsonResult = string.Empty;

            // The trace fires only on a successful read; callers get whatever text the store
            // placed in jsonResult.
            if (_fileStore.TryReadTextFile(path, out jsonResult))
            {
                Mvx.Trace("Content loaded {0}", jsonResult);
            }

            return jsonResult;
        }
    }
}
