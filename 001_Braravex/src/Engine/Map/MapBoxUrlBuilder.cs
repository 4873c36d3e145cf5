/*
 * Builds tile URLs from a fixed template in two stages. The constructor fills in account, map id,
 * access token, version and encoding once and caches the result, leaving the x, y and zoom
 * placeholders in place. Each GetUrl(x, y, zoom) call copies that cache and fills in the tile
 * position.
 */
using System.Text;
using UnityEngine;

namespace Braravex.Engine.Map
{
    public class MapBoxUrlBuilder
    {
        #region Const fields & properties

        private const string TOKEN_ACCOUNT = "{account}";
        private const string TOKEN_MAP_ID = "{mapId}";
        private const string TOKEN_VERSION = "{version}";
        private const string TOKEN_ENCODING = "{encoding}";
        private const string TOKEN_ACCESS_TOKEN = "{token}";
        private const string TOKEN_X = "{x}";
        private const string TOKEN_Y = "{y}";
        private const string TOKEN_ZOOM = "{zoom}";
        private const string URL_TEMPLATE = "https://b.tiles.mapbox.com/{version}/{account}.{mapId}/{zoom}/{x}/{y}.{encoding}?access_token={token}";

        #endregion

        #region Cached values

        private readonly string cachedUrl;

        #endregion

        #region Constructor

        public MapBoxUrlBuilder(string account, string mapId, string accessToken, string version, string encoding = "png32")
        {
            var builder = new StringBuilder(URL_TEMPLATE);
            builder.Replace(TOKEN_ACCOUNT, account);
            builder.Replace(TOKEN_MAP_ID, mapId);
            builder.Replace(TOKEN_ACCESS_TOKEN, accessToken);
            builder.Replace(TOKEN_VERSION, version);
            builder.Replace(TOKEN_ENCODING, encoding);

            cachedUrl = builder.ToString();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the partly filled template, still holding the {x}, {y} and {zoom} placeholders.
        /// </summary>
        public string GetUrl()
        {
            return cachedUrl;
        }

        /// <summary>
        /// StringBuilder.Replace changes every occurrence, so GetUrl(3, 5, 4) turns
        /// ".../{zoom}/{x}/{y}..." into ".../4/3/5...". The cached string itself is never modified.
        /// </summary>
        public string GetUrl(int x, int y, int zoom)
        {
            var builder = new StringBuilder(cachedUrl);
            builder.Replace(TOKEN_X, x.ToString());
            builder.Replace(TOKEN_Y, y.ToString());
            builder.Replace(TOKEN_ZOOM, zoom.ToString());

            return builder.ToString();
        }

        #endregion
    }
}
