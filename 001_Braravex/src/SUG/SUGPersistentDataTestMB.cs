/*
 * Unity component that, on Start, builds its own SUGPersistentDataSystem, saves what that
 * constructor loaded, then reloads the file, logging a line before each step.
 */
using UnityEngine;
using Braravex.SUG.Persistency;

namespace Braravex.SUG
{
    public class SUGPersistentDataTestMB : MonoBehaviour
    {
        private SUGPersistentDataSystem persistentDataSystem;

        public SUGPersistentDataTestMB()
        {
        }

        private void Start()
        {
            // This is a separate instance from any registered one; it still needs IOSystem
            // registered with Main.
            this.persistentDataSystem = new SUGPersistentDataSystem();
            this.TestSaveData();
            this.TestLoadData();
        }

        void TestLoadData()
        {
            UnityEngine.Debug.Log("TestLoadData");
            this.persistentDataSystem.Load();
            PersistentData pd = this.persistentDataSystem.GetData();
        }

        void TestSaveData()
        {
            UnityEngine.Debug.Log("TestSaveData");
            this.persistentDataSystem.Save();
        }
    }
}
