/*
 * Builds a getLeaderboard GET request for one page, e.g. tid=4&page=2.
 */
namespace Braravex.SUG.Networking
{
	public class GetLeaderboard : Braravex.Engine.Networking.GetRequest<LeaderboardResponse>
	{
		public GetLeaderboard(int tournamentId, int page) : base("getLeaderboard", string.Format("tid={0}&page={1}", tournamentId, page))
		{
		}
	}
}
