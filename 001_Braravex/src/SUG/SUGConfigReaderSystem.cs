/*
 * Holds the app configuration and tells listeners whenever it changes. PostInitialize installs
 * default values, then waits for the validation server to report success. Each success requests
 * the OnAppStart data as text and either deserialises it as a fresh Config or patches it into the
 * current one, raising OnConfigUpdated after each change.
 */
using System;
using Braravex;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Newtonsoft.Json;
using UnityEngine;

namespace Braravex.SUG
{
    public class SUGConfigReaderSystem : ISystem
    {
        public event Action<Config> OnConfigUpdated;

        public Config Config { get { return config; } }
        
        private Config config;

        public SUGConfigReaderSystem()
        {

        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            // Defaults are set before subscribing, so Config is non-null from here on and a later
            // server response takes the patch branch.
            SetConfig(new SUGDefaultConfig());
            Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += HandleOnValidationSuccessful;
        }

        private void HandleOnValidationSuccessful()
        {
            // Each validation success sends a new request, so repeated successes patch the config
            // again.
            Main.GetSystem<SUGDataProvider>().RequestAsText<Config>(new OnAppStart(), SetOrPatchConfig, null);
        }

        private void SetOrPatchConfig(string response)
        {
            if (config == null)
            {
                this.config = JsonConvert.DeserializeObject<Config>(response);
            }
            else
            {
                ConfigPatcher.Patch(config, response);
            }

            if (OnConfigUpdated != null)
            {
                OnConfigUpdated(this.Config);
            }
            Debug.Log("UpdateConfig@SUGConfigReaderSystem: config=" + config.ToString());
        }

        private void SetConfig(Config config)
        {
            this.config = config;

            if (OnConfigUpdated != null)
            {
                OnConfigUpdated(this.Config);
            }
            Debug.Log("UpdateConfig@SUGConfigReaderSystem: config=" + this.config.ToString());
        }

        public void Reset()
        {
        }
    }
}
