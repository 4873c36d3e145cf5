/*
 * Builds a getUser GET request for one player, e.g. pid=9.
 */
using Braravex.Engine.Networking;


namespace Braravex.SUG.Networking
{
	public class GetUser : GetRequest<UserResponse>
	{
		public GetUser(long playerId) : base("getUser", "pid="+ playerId)
		{
		}
	}
}
