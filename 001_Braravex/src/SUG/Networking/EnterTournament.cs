/*
 * Builds an enterTournament GET request with only the tournament id in the query, e.g. tid=7,
 * overriding DoAppendPID and DoAppendPSK to true.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class EnterTournament : GetRequest<SimpleResponse> {

		public EnterTournament(int tournamentId) : base("enterTournament", string.Format("tid={0}", tournamentId))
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
