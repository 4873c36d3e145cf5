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
        /// A placeholder texture with the image's size read by Texture2D.LoadImage (1x1 for anything but PNG or JPEG);
        /// the pixels are not decoded, as nothing is drawn.
        /// </summary>
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (texture == null)
                {
                    texture = new Texture2D(1, 1);
                    texture.LoadImage(data);
                }
                return texture;
            }
        }
    }
}
