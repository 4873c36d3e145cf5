/*
 * Builds a sendPosition GET request for one tournament, giving tid, then lat, lng and ts from the
 * GeoPoint's Latitude, Longitude and TimeStamp. DoAppendPID and DoAppendPSK both return true. With
 * a decimal-comma culture, 47.5 is still written 47.5.
 */
using System.Globalization;
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
	public class SendPosition : GetRequest<SimpleResponse>
	{
		/// <summary>
		/// Latitude, longitude and timestamp are written in the invariant culture.
		/// </summary>
		public SendPosition(int tournamentId, GeoPoint geoPoint) : base("sendPosition", string.Format(CultureInfo.InvariantCulture, "tid={0}&lat={1}&lng={2}&ts={3}", tournamentId, geoPoint.Latitude, geoPoint.Longitude, geoPoint.TimeStamp))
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
