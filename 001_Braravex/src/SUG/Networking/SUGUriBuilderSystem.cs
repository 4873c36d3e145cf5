/*
 * Supplies the game server's scheme, host, port and base path to UriBuilderSystem from the
 * ServerInfo in the validation response. Until OnServerInfoUpdated fires, the fields keep their
 * defaults, null strings and port 0, so any address built earlier has no host.
 */
using Braravex.Engine.Networking;
using UnityEngine;

namespace Braravex.SUG.Networking
{
    public class SUGUriBuilderSystem : UriBuilderSystem
    {
        private const bool ENABLE_LOCALHOST = false;

        private string scheme;
        private string host;
        private int port;
        private string basePath;

        public SUGUriBuilderSystem()
        {
        }

        protected override string Scheme
        {
            get
            {
                return scheme;
            }
        }

        protected override string Host
        {
            get
            {
                return host;
            }
        }

        protected override int Port
        {
            get
            {
                return port;
            }
        }

        protected override string BasePath
        {
            get
            {
                return basePath;
            }
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            Main.GetSystem<ValidationServerControlSystem>().OnServerInfoUpdated += HandleOnServerInfoUpdated;
        }

        /// <summary>
        /// Called by ValidationServerControlSystem for each validation response that passes the
        /// version check.
        /// </summary>
        private void HandleOnServerInfoUpdated(ServerInfo serverInfo)
        {
            // Each update replaces all four parts together; fullprefix from ServerInfo is not
            // used.
            scheme = serverInfo.protocol;
            host = serverInfo.host;
            port = serverInfo.port;
            basePath = serverInfo.path;
            Debug.Log("HandleOnServerInfoUpdated@SUGUriBuilderSystem: " + ToString());
        }
    }
}
