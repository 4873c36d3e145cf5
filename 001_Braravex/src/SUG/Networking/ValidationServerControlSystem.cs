/*
 * Validates the app against the status server and broadcasts the outcome. PostInitialize reads the
 * dev-server flag and sends the first request through a new NetworkDataProvider aimed at
 * ValidationServerUriBuilderSystem. A usable response raises, in order, server info, tile info and
 * validation success, so address consumers are updated before the login systems react. An outdated
 * version raises only its own event and stops; any failure raises no-internet or server-down and
 * tries again after RETRY_DELAY seconds, with no limit on attempts.
 */
using Braravex.Engine.Networking;
using System;
using UnityEngine;

namespace Braravex.SUG.Networking
{
    public class ValidationServerControlSystem : ISystem
    {
        private const float RETRY_DELAY = 5f;

        private bool isDevServer;

        public ValidationServerControlSystem()
        {
        }

        #region Public
        public event Action OnValidationSuccessful;

        public event Action<ServerInfo> OnServerInfoUpdated;

        public event Action<TileServerInfo> OnTileServerInfoUpdated;

        public event Action OnOutdatedVersionDetected;

        public event Action OnNoInternetDetected;

        public event Action OnServerDownDetected;

        #region ISystem Impl
        public void Tick()
        {
        }

        public void PostInitialize()
        {
            isDevServer = Main.GetSystem<RuntimeContextSystem>().Context.UseDevelopmentServer;
            TryConnect();
        }

        public void Reset()
        {
        }
        #endregion
        #endregion

        #region Private

        private void TryConnect()
        {
            var uriBuilderSystem = Main.GetSystem<ValidationServerUriBuilderSystem>();
            var dataProvider = new NetworkDataProvider();
            // The URI builder is passed explicitly, so this request is built from the validation
            // server's address.
            dataProvider.Request<ValidationResponse>(new Validation(isDevServer), HandleResponse, HandleException, uriBuilderSystem);
        }

        private void HandleResponse(ValidationResponse response)
        {
            Debug.Log("HandleResponse@ValidationServerControlSystem: response=" + response);

            // A null response is handled as a failure, which also schedules a retry.
            if(response == null)
            {
                HandleException(new ArgumentNullException("response"));
                return;
            }

            // Only Android and iOS builds are checked; for example version.android 2 on Android
            // stops here, while 1 continues.
            if((Application.platform == RuntimePlatform.Android && response.version.android > 1) || (Application.platform == RuntimePlatform.IPhonePlayer && response.version.ios > 1))
            {
                if (OnOutdatedVersionDetected != null)
                {
                    OnOutdatedVersionDetected();
                } 
                return;
            }
       
            if (OnServerInfoUpdated != null)
            {
                OnServerInfoUpdated(response.server);
            }

            if (OnTileServerInfoUpdated != null)
            {
                OnTileServerInfoUpdated(response.tiles);
            }

            if (OnValidationSuccessful != null)
            {
                OnValidationSuccessful();
            }
        }

        private void HandleException(Exception exception)
        {
            Debug.Log("Exception at ValidationServerControlSystem: " + exception.ToString());

            // The type is compared exactly, so an exception derived from SocketException goes to
            // the server-down branch.
            if (exception.GetType() == typeof(System.Net.Sockets.SocketException))
            {
                if (OnNoInternetDetected != null)
                {
                    OnNoInternetDetected();
                }
            }
            else {
                if (OnServerDownDetected != null)
                {
                    OnServerDownDetected();
                }
            }

            SlaveMB.Self.ExecuteDelayed(TryConnect, RETRY_DELAY);
        }
        #endregion
    }
}
