/*
 * Builds a resetBall GET request for one tournament, e.g. tid=3, parsed as SimpleResponse, with
 * DoAppendPID and DoAppendPSK returning true.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class ResetBall : GetRequest<SimpleResponse>
	{
		public ResetBall(int tournamentId) : base("resetBall", string.Format("tid={0}", tournamentId))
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
