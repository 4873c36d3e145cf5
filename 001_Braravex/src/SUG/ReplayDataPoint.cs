using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;
using Newtonsoft.Json;

namespace Braravex.SUG
{
	/// <summary>
	/// Replay data point class in which the timestamp is saved
	/// <para>The GeoPoint class can only contain two parameters, latitude and longitude</para>
	/// </summary>
	public class ReplayDataPoint
	{
		/// <summary>
		/// This is a timestamp with a point, serialized as two fields.
		/// </summary>
		[JsonProperty]
		private readonly long timeStamp;
		
		[JsonProperty]
		private readonly GeoPoint geoPoint;
		
		/// <summary>
		/// The parameters are longitude first, then latitude, matching the GeoPoint constructor.
		/// </summary>
		[JsonConstructor]
		public ReplayDataPoint(long timeStamp, double longitude, double latitude)
		{
			this.timeStamp = timeStamp;
			this.geoPoint  = new GeoPoint(longitude, latitude);
		}
		
		public ReplayDataPoint(long timeStamp, GeoPoint geoPoint)
		{
			this.timeStamp = timeStamp;
			this.geoPoint  = geoPoint;
		}
		
		[JsonIgnore]
		public long TimeStamp
		{
			get { return timeStamp; }
		}
		
		[JsonIgnore]
		public GeoPoint GeoPoint
		{
			get { return geoPoint; }
		}
	}
}
