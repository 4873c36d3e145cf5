/*
 * Builds a getTournamentPlayer GET request with only tid in the query; only DoAppendPID is
 * overridden to true, and DoAppendPSK is left to the base.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class GetTournamentPlayerSelf : GetRequest<TournamentPlayerResponse>
    {
		public GetTournamentPlayerSelf(int tournamentId) : base("getTournamentPlayer", string.Format("tid={0}", tournamentId))
		{
			
		}

		public override bool DoAppendPID {
			get {
				return true;
			}
		}
	}
}
