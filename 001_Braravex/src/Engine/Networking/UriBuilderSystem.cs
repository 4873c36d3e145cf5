/*
 * Builds a full Uri for a Request from the scheme, host, port and base path that subclasses
 * supply, and adds the query string for GET requests.
 */
using System;
using Braravex.Core;

namespace Braravex.Engine.Networking
{
	public abstract class UriBuilderSystem : ISystem
	{
		protected UriBuilderSystem ()
		{}

		public void Tick()
		{}
		
		public virtual void PostInitialize()
		{}
		
		public void Reset()
		{}
		
		protected abstract string Scheme
		{
			get;
		}
		
		protected abstract string Host
		{
			get;
		}
		
		protected abstract int Port
		{
			get;
		}

		protected abstract string BasePath
		{
			get;
		}

		public Uri GetUri<TResponse>(Request<TResponse> request)
		{
			UriBuilder builder = new UriBuilder();
			builder.Scheme = Scheme;
			builder.Host = Host;
			
			// A port of -1 leaves UriBuilder on the scheme's default port.
			if(Port != -1)
			{
				builder.Port = Port;
			}

			string currentPath = (request == null) ? string.Empty : request.Path;
			// BasePath "api" with Path "users/42" gives "api/users/42", and a null request gives
			// "api/".
			builder.Path = string.Format("{0}/{1}", BasePath, currentPath);

			// Only a GetRequest carries a query; other requests get none.
			if(request is GetRequest<TResponse>)
			{
				GetRequest<TResponse> getRequest = (GetRequest<TResponse>)request;
				builder.Query = (request == null) ? string.Empty : getRequest.Query;
			}

			// Throws UriFormatException when the parts do not form a valid URI, which
			// NetworkDataProvider catches.
			return builder.Uri;
		}

		public string GetAbsoluteUri<TResponse>(Request<TResponse> request)
		{
			return GetUri(request).AbsoluteUri;
		}
		
		public override string ToString()
		{
			return string.Format ("[UriBuilderSystem: Scheme={0}, Host={1}, Port={2}, BasePath={3}]", Scheme, Host, Port, BasePath);
		}
	}
}
