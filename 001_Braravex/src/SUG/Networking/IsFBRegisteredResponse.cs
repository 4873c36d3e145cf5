/*
 * Wraps the Response given at construction behind a read-only property; ToString prints it under
 * the label RegisterResponse.
 */
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class IsFBRegisteredResponse
	{
		private readonly Response response;
		
		public IsFBRegisteredResponse(Response r)
		{
			this.response = r;
		}
		
		public Response Response {
			get {
				return response;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[RegisterResponse: response={0}]", response);
		}

	}
}
