/*
 * Fixed URI parts for the validation server: https, no base path and port -1, with the host
 * switched to localhost while the public enableLocalhost field is true.
 * ValidationServerControlSystem passes this builder with each validation request.
 */
using Braravex.Engine.Networking;
using UnityEngine;

namespace Braravex.SUG.Networking
{
    public class ValidationServerUriBuilderSystem : UriBuilderSystem
    {
        public bool enableLocalhost = false;

        public ValidationServerUriBuilderSystem()
        {
        }

        protected override string Scheme
        {
            get
            {
                return "https";
            }
        }

        protected override string Host
        {
            get
            {
                return this.enableLocalhost ? "localhost" : "validation.server.example";
            }
        }

        protected override int Port
        {
            get
            {
                return -1;
            }
        }

        protected override string BasePath
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
