/*
 * Builds a getTournamentSwings GET request; the defaults give queries such as
 * tid=2&count=10&pid_filter=-1.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class GetTournamentSwings : GetRequest<GetTournamentSwingsResponse>
	{
		public GetTournamentSwings(int tournamentId, int count = 10, int pidFilter = -1) : base("getTournamentSwings", string.Format("tid={0}&count={1}&pid_filter={2}", tournamentId, count, pidFilter))
		{

		}
	}
}
