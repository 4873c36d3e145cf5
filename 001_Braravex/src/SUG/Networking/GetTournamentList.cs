/*
 * Builds a getTournaments GET request keyed by player id, e.g. pid=12, returning a list of
 * TournamentInfoData.
 */
using Braravex.Engine.Networking;
using Braravex.SUG.TM;
using System.Collections.Generic;

namespace Braravex.SUG.Networking
{
	public class GetTournamentList : GetRequest<List<TournamentInfoData>>
	{
		public GetTournamentList (int pid) : base("getTournaments", "pid=" + pid)
		{

		}
	}
}
