/*
 * Reads save files from Unity's persistent data path joined with the file's FullFilename. It
 * returns null when the file is absent instead of letting File throw. It builds paths the same way
 * PersistentSaveHandler does, so it reads what that handler writes, and it offers no fallback
 * handler.
 */
using UnityEngine;
using System.IO;

////////////////////////////////////////////////////////////
// Persistent Data Classes
////////////////////////////////////////////////////////////

namespace Braravex.IO
{
    public class PersistentLoadHandler: LoadHandler 
    {
        public PersistentLoadHandler() {}

        private static string DataPath
        {
            get 
            {
                return Application.persistentDataPath;
            }
        }

        #region implemented abstract members of LoadHandler

        public override byte[] ReadAllBytes(SaveFileInfo fileInfo) 
        {
            var path = PathUtil.Combine(DataPath, fileInfo.FullFilename);
            // A null here makes IOSystem.LoadText return null and LoadJSON return default(T).
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllBytes(path);
        }

        public override string ReadAllText(SaveFileInfo fileInfo) 
        {
            var path = PathUtil.Combine(DataPath, fileInfo.FullFilename);
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path);
        }

        protected override bool TryGetFallbackHandler(out LoadHandler loadHandler) 
        {
            loadHandler = null;
            return false;
        }

        /// <summary>
        /// Uses the same path as the read methods, so an existence check agrees with what a read
        /// would find.
        /// </summary>
        protected override bool DoesFileExist(SaveFileInfo fileInfo)
        {
            var path = PathUtil.Combine(DataPath, fileInfo.FullFilename);
            return File.Exists(path);
        }
        #endregion

    }
}
