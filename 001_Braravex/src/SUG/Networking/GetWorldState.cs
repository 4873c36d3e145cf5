using System.Globalization;
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class GetWorldState : GetRequest<WorldStateResponse>
	{
		/// <summary>
		/// North and east come from rect.Max, south and west from rect.Min. Numbers are written in
		/// the invariant culture.
		/// </summary>
		public GetWorldState(int tournamentId, GeoRect rect) : base("getWorldState", string.Format(CultureInfo.InvariantCulture, "tid={0}&north={1}&south={2}&east={3}&west={4}", tournamentId, rect.Max.Latitude, rect.Min.Latitude, rect.Max.Longitude, rect.Min.Longitude))
		{
		}

		public override bool DoAppendPID {
			get {
				return true;
			}
		}
	}
}
