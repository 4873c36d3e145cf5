/*
 * GET request for the status file: the dev server gives status-dev2.json, otherwise
 * PRODUCTION_STATUS_VERSION 7 gives status7.json.
 */
using Braravex.Engine.Networking;
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class Validation : GetRequest<ValidationResponse>
    {
        private const int PRODUCTION_STATUS_VERSION = 7;
        public Validation(bool devServer) : base(GetStatusTarget(devServer))
        {
        }

        private static string GetStatusTarget(bool devServer)
        {
            return devServer ? "status-dev2.json" : string.Format("status{0}.json", PRODUCTION_STATUS_VERSION);
        }
    }
}
