/*
 * Sends SUG requests through a NetworkDataProvider. For requests that require authentication, it
 * first adds the logged-in player's ID and session key. PostInitialize must run before any such
 * request, since TryAppendAuth reads the user management system fetched there.
 */
using Braravex.Engine.Networking;
using System;

namespace Braravex.SUG.Networking
{
    public class ServerSUGDataProvider : SUGDataProvider
    {
        private readonly NetworkDataProvider dataProvider;
        private SUGUserManagementSystem userManagementSystem;

        public ServerSUGDataProvider()
        {
            dataProvider = new NetworkDataProvider();
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();
        }

        public override void Request<TResponse>(Request<TResponse> request, Action<TResponse> onComplete, Action<Exception> onException)
        {
            TryAppendAuth(request);
            dataProvider.Request(request, onComplete, onException);
        }

        public override void RequestAsText<TResponse>(Request<TResponse> request, Action<string> onComplete, Action<Exception> onException)
        {
            TryAppendAuth(request);
            dataProvider.RequestAsText(request, onComplete, onException);
        }

        /// <summary>
        /// Runs synchronously before the request is handed on. If authentication is needed and no
        /// user is logged in, the exception reaches the caller of Request or RequestAsText, and
        /// onException is not called. Requests that need no authentication pass through unchanged.
        /// </summary>
        private void TryAppendAuth<TResponse>(Request<TResponse> request)
        {
            if (request.RequiresAuthentication)
            {
                if (!userManagementSystem.IsLoggedIn)
                    throw new Exception("User not logged in.");

                if (request.DoAppendPID)
                    request.AppendPID(userManagementSystem.PlayerID);

                if(request.DoAppendPSK)
                    request.AppendPSK(userManagementSystem.SessionKey);
            }
        }
    }
}
