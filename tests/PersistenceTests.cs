/*
 * Checks how IOSystem, built from a PersistentSaveHandler and a PersistentFallbackLoadHandler,
 * loads, saves and deletes. A load prefers the copy saved under the persistent data path, falls
 * back to the file shipped under Resources/Data, and returns null when neither exists. Each test
 * gets its own temporary tree, built in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Braravex.IO;
using UnityEngine;
using Xunit;

namespace Braravex.Tests
{
    public class PersistenceTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's files apart, since xUnit creates a fresh
        /// instance for every test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "BraravexPersistenceTests", Guid.NewGuid().ToString("N"));

        public PersistenceTests()
        {
            // Reset runs first so settings left by another test do not leak in; the shipped
            // Defaults.json holds level 1.
            EngineStandIn.Reset();
            EngineStandIn.PersistentDataPath = Path.Combine(root, "persistent");
            EngineStandIn.ResourcesPath = Path.Combine(root, "Resources");
            Directory.CreateDirectory(EngineStandIn.PersistentDataPath);
            Directory.CreateDirectory(Path.Combine(EngineStandIn.ResourcesPath, "Data"));
            File.WriteAllText(Path.Combine(EngineStandIn.ResourcesPath, "Data", "Defaults.json"), "{\"level\":1}");
        }

        public void Dispose()
        {
            EngineStandIn.Reset();
            Directory.Delete(root, true);
        }

        [Fact]
        public void LoadReadsTheSavedFileElseTheShippedCopyElseNothing()
        {
            var io = new IOSystem(new PersistentSaveHandler(), new PersistentFallbackLoadHandler());
            var defaults = new SaveFileInfo("Defaults", ".json", "1.0.0", false, false);
            var missing = new SaveFileInfo("Missing", ".json", "1.0.0", false, false);

            Assert.Equal(1, io.LoadJSON<Dictionary<string, int>>(defaults)["level"]);

            io.SaveJSON(defaults, new Dictionary<string, int> { { "level", 2 } });
            Assert.Equal(2, io.LoadJSON<Dictionary<string, int>>(defaults)["level"]);
            Assert.True(File.Exists(Path.Combine(EngineStandIn.PersistentDataPath, "Defaults.json")));

            // Once the saved copy is deleted, the shipped level 1 is read again.
            io.Delete(defaults);
            Assert.Equal(1, io.LoadJSON<Dictionary<string, int>>(defaults)["level"]);

            Assert.Null(io.LoadJSON<Dictionary<string, int>>(missing));
            Assert.Null(io.LoadBytes(missing));
            // Deleting a file with no saved copy throws the Braravex FileNotFoundException, not
            // the System.IO one.
            Assert.Throws<Braravex.FileNotFoundException>(() => io.Delete(missing));
        }
    }
}
