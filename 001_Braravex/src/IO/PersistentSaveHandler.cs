/*
 * Writes save files under Unity's persistent data path joined with the file's FullFilename,
 * replacing any existing file, and offers no fallback handler.
 */
using UnityEngine;
using System.IO;

////////////////////////////////////////////////////////////
// Persistent Data Classes
////////////////////////////////////////////////////////////

namespace Braravex.IO
{
    public class PersistentSaveHandler: SaveHandler
    {
        public PersistentSaveHandler() {}

        private static string DataPath
        {
            get 
            {
                return Application.persistentDataPath;
            }
        }

        #region implemented abstract members of SaveHandler

        public override void WriteAllBytes(SaveFileInfo fileInfo, byte[] bytes) 
        {
            var path = this.GetPath(fileInfo);
            // File creates or overwrites the file, but the folder must already exist.
            File.WriteAllBytes(path, bytes);
        }

        public override void WriteAllText(SaveFileInfo fileInfo, string text) 
        {
            var path = this.GetPath(fileInfo);
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// IOSystem.TryDelete also uses this path, so it has to match the path
        /// PersistentLoadHandler builds for reads.
        /// </summary>
        public override string GetPath(SaveFileInfo fileInfo) 
        {
            return PathUtil.Combine(DataPath, fileInfo.FullFilename);
        }

        protected override bool TryGetFallbackHandler(out SaveHandler saveHandler) 
        {
            saveHandler = null;
            return false;
        }
        #endregion
    }
}
