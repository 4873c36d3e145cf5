/*
 * Same query shape as GetLeaderboard under the name getLeaderboardFriends, but with DoAppendPID
 * and DoAppendPSK returning true.
 */
namespace Braravex.SUG.Networking
{
	public class GetLeaderboardFriends : Braravex.Engine.Networking.GetRequest<LeaderboardResponse>
	{
		public GetLeaderboardFriends(int tournamentId, int page) : base("getLeaderboardFriends", string.Format("tid={0}&page={1}", tournamentId, page))
		{
		}

		public override bool DoAppendPID {
			get {
				return true;
			}
		}

		public override bool DoAppendPSK {
			get {
				return true;
			}
		}
	}
}
