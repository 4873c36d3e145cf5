// Stand-in for the BestHTTP asset's forms (namespace BestHTTP.Forms): not the vendor's code; only what the game calls.
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BestHTTP.Forms
{
    public class HTTPFormBase
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>The fields as an application/x-www-form-urlencoded body.</summary>
        internal string Encode()
        {
            return string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
        }
    }

    public class HTTPUrlEncodedForm : HTTPFormBase
    {
    }
}
