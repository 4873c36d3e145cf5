/*
 * Builds a consumeItem GET request whose query carries tournament and item ids, e.g. tid=3&iid=42,
 * with DoAppendPID and DoAppendPSK returning true.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class ConsumeItem : GetRequest<ConsumeItemResponse>
	{
		public ConsumeItem ( int tournamentId, long itemId) : base ("consumeItem", string.Format ("tid={0}&iid={1}", tournamentId, itemId))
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
