/*
 * Builds a getTournamentInfo GET request, e.g. tid=5, parsed as TournamentData.
 */
using Braravex.Engine.Networking;

using Braravex.SUG.TM;


namespace Braravex.SUG.Networking
{
	public class GetTournamentInfo : GetRequest<TournamentData>
	{
		public GetTournamentInfo (int tid) : base("getTournamentInfo", "tid="+ tid)
		{
		}
	}
}
