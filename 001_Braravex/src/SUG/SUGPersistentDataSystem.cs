/*
 * Keeps saved progress and settings in one PersistentData object backed by a JSON save file
 * through IOSystem. The constructor loads the file at once and falls back to a fresh object on any
 * exception or null result, so GetData is non-null straight after construction. Save writes the
 * whole object back and Load replaces it with the file contents.
 */
using System;
using UnityEngine;

namespace Braravex.SUG
{
    public class SUGPersistentDataSystem : ISystem
    {
        private const string fileName = "sug_data";
        private const string fileExt = ".json";
        private readonly SaveFileInfo fileInfo;

        private Braravex.SUG.Persistency.PersistentData persistentData;
        private Braravex.IO.IOSystem ioSystem;

        public SUGPersistentDataSystem()
        {
            this.fileInfo = new SaveFileInfo(fileName, fileExt, "1.0.0", false, false);
            // IOSystem is resolved at construction, so it must already be registered with Main
            // before this system is created.
            this.ioSystem = Main.GetSystem<Braravex.IO.IOSystem>();

            try
            {
                this.Load();
            }
            catch (Exception)
            {
                this.persistentData = new Braravex.SUG.Persistency.PersistentData();
            }

            if (this.persistentData == null)
            {
                this.persistentData = new Braravex.SUG.Persistency.PersistentData();
            }
        }

        public void Save()
        {
            this.ioSystem.SaveJSON<Braravex.SUG.Persistency.PersistentData>(fileInfo, this.persistentData, null);
        }

        public void Load()
        {
            this.persistentData = this.ioSystem.LoadJSON<Braravex.SUG.Persistency.PersistentData>(fileInfo, null);
        }

        public Braravex.SUG.Persistency.PersistentData GetData()
        {
            return this.persistentData;
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }
    }
}
