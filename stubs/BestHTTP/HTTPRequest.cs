// Stand-in for the BestHTTP asset (namespace BestHTTP): not the vendor's code; only what the game calls.
// Requests really go out through System.Net.Http; the answer is handed to the callback on the engine's frame
// loop (EngineStandIn.Post), as the asset hands it to Unity's main thread.
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BestHTTP.Forms;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        // Direct connections (no system proxy), and any server certificate is accepted: the stand-in validation
        // server makes a self-signed one at start.
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true
        })
        {
            Timeout = TimeSpan.FromSeconds(60)
        };

        private readonly Uri uri;
        private readonly OnRequestFinishedDelegate callback;
        private HTTPFormBase form;

        public HTTPMethods MethodType { get; set; }

        /// <summary>Set when no answer came; the response is null then. A SocketException means nothing answered.</summary>
        public Exception Exception { get; private set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.callback = callback;
            MethodType = HTTPMethods.Get;
        }

        public void SetForm(HTTPFormBase form)
        {
            this.form = form;
        }

        public HTTPRequest Send()
        {
            var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri);
            if (MethodType == HTTPMethods.Post)
                message.Content = new StringContent(form == null ? string.Empty : form.Encode(), Encoding.UTF8, "application/x-www-form-urlencoded");
            Task.Run(() => Run(message));
            return this;
        }

        private async Task Run(HttpRequestMessage message)
        {
            HTTPResponse response = null;
            try
            {
                using (var answer = await client.SendAsync(message).ConfigureAwait(false))
                    response = new HTTPResponse(await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            }
            catch (Exception e)
            {
                Exception = e;
                // Unwraps the socket error (refused, unreachable, unknown host) that HttpClient wraps.
                for (var inner = e.InnerException; e is HttpRequestException && inner != null; inner = inner.InnerException)
                    if (inner is SocketException)
                    {
                        Exception = inner;
                        break;
                    }
            }
            EngineStandIn.Post(() =>
            {
                if (callback != null)
                    callback(this, response);
            });
        }
    }

    public class HTTPResponse
    {
        private readonly byte[] data;
        private Texture2D texture;

        internal HTTPResponse(byte[] data)
        {
            this.data = data;
        }

        public string DataAsText
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        /// <summary>
        /// A placeholder texture with the image's size read from its PNG or JPEG header (1x1 for anything else);
        /// the pixels are not decoded, as nothing is drawn.
        /// </summary>
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (texture == null)
                {
                    int width = 1, height = 1;
                    ReadImageSize(data, ref width, ref height);
                    texture = new Texture2D(width, height);
                }
                return texture;
            }
        }

        private static void ReadImageSize(byte[] d, ref int width, ref int height)
        {
            if (d == null || d.Length < 24)
                return;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return;
            }
            if (d[0] != 0xFF || d[1] != 0xD8)
                return;
            // JPEG: walk the segments to the first start-of-frame marker (C0-CF except C4, C8 and CC).
            for (int i = 2; i + 9 < d.Length && d[i] == 0xFF; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                byte marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = d[i + 5] << 8 | d[i + 6];
                    width = d[i + 7] << 8 | d[i + 8];
                    return;
                }
            }
        }
    }
}
