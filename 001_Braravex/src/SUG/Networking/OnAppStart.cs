/*
 * Builds a parameterless onAppStart GET request whose reply is parsed as Config.
 */
using Braravex.Engine.Networking;
using Braravex.SUG.TM;

namespace Braravex.SUG.Networking
{
	public class OnAppStart : GetRequest<Config>
	{
		public OnAppStart () : base("onAppStart")
		{
		}
	}
}
