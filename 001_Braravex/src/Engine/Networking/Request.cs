/*
 * Describes one API call by its path segments; subclasses decide how to add the PID and PSK values
 * and how to set up the HTTPRequest.
 */
using BestHTTP;

namespace Braravex.Engine.Networking
{
	public abstract class Request<TResponse>
	{
		private readonly string [] path;

		protected Request (string path) : this(new string[] {path})
		{}

		protected Request (string[] path)
		{
			this.path = path;
		}
		
		public abstract void AppendPID (int pid);
		public abstract void AppendPSK (string psk);
		public abstract void Process(HTTPRequest httpRequest);

		public string Path
		{
			get
			{
				// Segments {"users", "42"} give "users/42", which UriBuilderSystem places after
				// BasePath.
				return string.Join("/", path);
			}
		}
	
		public bool RequiresAuthentication
		{
			get
			{
				// True when a subclass turns on either flag; both default to false.
				return DoAppendPID || DoAppendPSK;
			}
		}

		public virtual bool DoAppendPID
		{
			get
			{
				return false;
			}
		}

		public virtual bool DoAppendPSK
		{
			get
			{
				return false;
			}
		}
	}
}
