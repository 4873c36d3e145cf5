/*
 * Front end for save data. It checks arguments, uses the default save or load handler when none is
 * passed, and hands bytes or text to that handler. Text passes through SimpleCrypto when the file
 * is marked Encrypted and the encryption mode allows it. The JSON methods wrap the text methods
 * with Newtonsoft serialization. Deleting gets a path from the save handler and removes the file
 * directly through File.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Braravex.IO
{
    public class IOSystem : ISystem
    {
        public enum EncryptionMode
        {
            ALWAYS,
            ONLY_IN_BUILD,
            NEVER
        }

        /// <summary>
        /// These static handlers are shared by every IOSystem built without explicit handlers, so
        /// all such instances use the same handler objects.
        /// </summary>
        private static readonly SaveHandler DEFAULT_DEFAULT_SAVE_HANDLER = new PersistentSaveHandler();
        private static readonly LoadHandler DEFAULT_DEFAULT_LOAD_HANDLER = new PersistentLoadHandler();
        private static readonly IOSystem.EncryptionMode DEFAULT_ENCRYPTION_MODE = IOSystem.EncryptionMode.ONLY_IN_BUILD;
        private readonly EncryptionMode encryptionMode;
        private readonly SaveHandler defaultSaveHandler;
        private readonly LoadHandler defaultLoadHandler;

        public IOSystem(EncryptionMode encryptionMode, SaveHandler defaultSaveHandler, LoadHandler defaultLoadHandler)
        {
            this.encryptionMode = encryptionMode;
            this.defaultSaveHandler = defaultSaveHandler;
            this.defaultLoadHandler = defaultLoadHandler;
        }

        public IOSystem(SaveHandler defaultSaveHandler, LoadHandler defaultLoadHandler):
            this(DEFAULT_ENCRYPTION_MODE, defaultSaveHandler, defaultLoadHandler) {}

        public IOSystem(EncryptionMode encryptionMode):
            this(encryptionMode, DEFAULT_DEFAULT_SAVE_HANDLER, DEFAULT_DEFAULT_LOAD_HANDLER) {}

        public IOSystem():
            this(DEFAULT_ENCRYPTION_MODE, DEFAULT_DEFAULT_SAVE_HANDLER, DEFAULT_DEFAULT_LOAD_HANDLER) {}

        /// <summary>
        /// ALWAYS gives true and NEVER gives false; ONLY_IN_BUILD gives true only outside the Unity
        /// editor. For example, ONLY_IN_BUILD in the editor gives false, so encrypted files are
        /// written as plain text there.
        /// </summary>
        private bool IsEncryptionEnabled
        {
            get
            {
                return encryptionMode != EncryptionMode.NEVER &&
                    (encryptionMode == EncryptionMode.ALWAYS || !UnityEngine.Application.isEditor);
            }
        }

        public void Tick() {}

        public void PostInitialize() {}

        public void Reset() {}

        /// <summary>
        /// Goes through SaveText, so the encryption and empty-data rules apply; null data
        /// serializes to the text "null", which is not empty and is saved.
        /// </summary>
        public void SaveJSON<T>(SaveFileInfo fileInfo, T data, SaveHandler saveHandler = null) 
        {
            this.SaveText(fileInfo, JsonConvert.SerializeObject(data), saveHandler);
        }

        public T LoadJSON<T>(SaveFileInfo fileInfo, LoadHandler loadHandler = null)
        {
            var serializedData = this.LoadText(fileInfo, loadHandler);
            // LoadText gives null for a missing or empty file, so the result is default(T): null
            // for classes, all zero for structs.
            if (string.IsNullOrEmpty(serializedData))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(serializedData);
        }

        public void SaveBytes(SaveFileInfo fileInfo, byte[] data, SaveHandler saveHandler = null) 
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("filename");
            }
            
            // An empty array is rejected just like null.
            if (data == null || data.Length == 0)
            {
                throw new ArgumentNullException("data");
            }
            
            if (saveHandler == null)
            {
                saveHandler = this.defaultSaveHandler;
            }

            // Bytes never pass through SimpleCrypto, either here or in LoadBytes.
            saveHandler.WriteAllBytes(fileInfo, data);
        }

        public byte[] LoadBytes(SaveFileInfo fileInfo, LoadHandler loadHandler = null) 
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("filename");
            }

            if (loadHandler == null)
            {
                loadHandler = this.defaultLoadHandler;
            }

            // Whatever the handler returns is passed on unchanged, including the null
            // PersistentLoadHandler gives for a missing file.
            return loadHandler.ReadAllBytes(fileInfo);
        }

        public bool TryDelete(SaveFileInfo fileInfo, SaveHandler saveHandler = null)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("filename");
            }

            if (saveHandler == null)
            {
                saveHandler = this.defaultSaveHandler;
            }

            // Only the save handler's path is checked, so nothing a load handler reads elsewhere,
            // such as Resources assets, is removed.
            var path = saveHandler.GetPath(fileInfo);
            if (File.Exists(path))
            {
                File.Delete(path);
                return true;
            }
            return false;
        }

        public void Delete(SaveFileInfo fileInfo, SaveHandler saveHandler = null)
        {
            if (!this.TryDelete(fileInfo, saveHandler))
            {
                // This uses the same fallback to the default handler as TryDelete, so the reported
                // path is the one that was checked. It resolves to Braravex.FileNotFoundException
                // because members of enclosing namespaces are found before the file's using
                // directives.
                throw new FileNotFoundException((saveHandler ?? this.defaultSaveHandler).GetPath(fileInfo));
            }
        }

        public void SaveText(SaveFileInfo fileInfo, string data, SaveHandler saveHandler = null) 
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("filename");
            }

            // Null and empty text are both rejected, so an empty file can't be written through
            // this method.
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentNullException("data");
            }

            if (saveHandler == null)
            {
                saveHandler = this.defaultSaveHandler;
            }
            
            // LoadText decrypts under these same two conditions. A file must therefore be read
            // with the same Encrypted flag and mode it was written with, and under ONLY_IN_BUILD
            // on the same side of editor versus build.
            if (fileInfo.Encrypted && this.IsEncryptionEnabled)
            {    
                data = SimpleCrypto.Encrypt(data);
            }

            saveHandler.WriteAllText(fileInfo, data);
        }
        
        public string LoadText(SaveFileInfo fileInfo, LoadHandler loadHandler = null) 
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }
            
            if (loadHandler == null)
            {
                loadHandler = this.defaultLoadHandler;
            }
            
            var data = loadHandler.ReadAllText(fileInfo);
            
            // Checked before decrypting; the empty string ResourcesLoadHandler returns for a
            // missing asset becomes null here, the same as PersistentLoadHandler's null.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            
            if (fileInfo.Encrypted && this.IsEncryptionEnabled)
            {
                data = SimpleCrypto.Decrypt(data);
            }
            return data;
        }
        
        private void Replace(string sourcePath, string destinationPath) 
        {
            File.Copy(sourcePath, destinationPath, true);
        }
    }
}
