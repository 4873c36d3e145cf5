/*
 * Types for the validation status JSON, filled by Newtonsoft through setters.
 * ValidationServerControlSystem reads version to detect an outdated build, then hands server to
 * OnServerInfoUpdated and tiles to OnTileServerInfoUpdated.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class ValidationResponse
    {
        public ValidationResponse()
        {
        }

        public string sug { get; set; }

        public Version version { get; set; }

        public ServerInfo server { get; set; }

        public TileServerInfo tiles { get; set; }

        public bool running { get; set; }

        public bool over { get; set; }

        /// <summary>
        /// The JSON key is current, so the property name differs from the name on the wire.
        /// </summary>
        [JsonProperty("current")]
        public CurrentData currentData { get; set; }

        public override string ToString()
        {
            return string.Format("[ValidationResponse: sug={0}, version={1}, server={2}, tiles={3}, running={4}, over={5}, currentData={6}]", sug, version, server, tiles, running, over, currentData);
        }
    }

    public class Version
    {
        public Version()
        {

        }

        /// <summary>
        /// A value above 1 for the running platform makes ValidationServerControlSystem report an
        /// outdated version; 0 or 1 passes.
        /// </summary>
        public int ios { get; set; }

        public int android { get; set; }

        public override string ToString()
        {
            return string.Format("[Version: ios={0}, android={1}]", ios, android);
        }
    }

    public class ServerInfo
    {
        public ServerInfo()
        {
        }

        /// <summary>
        /// Not used when SUGUriBuilderSystem builds addresses; only protocol, host, port and path
        /// are.
        /// </summary>
        public string fullprefix { get; set; }

        public string protocol { get; set; }

        public string host { get; set; }

        public int port { get; set; }

        public string path { get; set; }

        public override string ToString()
        {
            return string.Format("[ServerInfo: fullprefix={0}, protocol={1}, host={2}, port={3}, path={4}]", fullprefix, protocol, host, port, path);
        }
    }

    public class CurrentData
    {
        public CurrentData()
        {
        }

        public int tournament { get; set; }

        public override string ToString()
        {
            return string.Format("[CurrentData: tournament={0}]", tournament);
        }
    }

    /// <summary>
    /// Has no ToString override, so ValidationResponse.ToString prints only the type name for
    /// tiles.
    /// </summary>
    public class TileServerInfo
    {
        public TileServerInfo()
        {
        }

        public string url { get; set; }
        public string account { get; set; }
        public string mapId { get; set; }
        public string accessToken { get; set; }
        public string version { get; set; }
        public string encoding { get; set; }
    }
}
