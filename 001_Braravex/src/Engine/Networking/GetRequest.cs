/*
 * Base for GET requests holding a path and an optional query; Process only sets the HTTP method to
 * GET.
 */
using Braravex.Extensions;

namespace Braravex.Engine.Networking
{
	public abstract class GetRequest<TResponse> : Request<TResponse>
	{
		private string query;

		protected GetRequest(string[] path) : this(path, null)
		{
		}

		protected GetRequest(string path) : this(new[] { path }, null)
		{
		}

		protected GetRequest(string path, string query) : this(new[] { path }, query)
		{
		}

		protected GetRequest(string[] path, string query) : base(path)
		{
			this.query = query;
		}

		public string Query
		{
			get { return query; }
		}

		public override void AppendPID(int pid)
		{
			// Example: query "a=1" and pid 7 give "a=1&pid=7"; a null query becomes "&pid=7", and
			// each call appends again.
			query += "&pid=" + pid;
		}

		public override void AppendPSK(string psk)
		{
			query += "&psk=" + psk;
		}

		public override void Process(BestHTTP.HTTPRequest httpRequest)
		{
			httpRequest.MethodType = BestHTTP.HTTPMethods.Get;
		}

		public override string ToString()
		{
			return string.Format("[UriType: path={0}, query={1}]", Path.ToString(","), query);
		}
	}
}
