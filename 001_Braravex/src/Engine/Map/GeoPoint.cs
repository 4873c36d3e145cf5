using System;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace Braravex.Engine.Map
{
    /// <summary>
    /// A WGS84 position, longitude first, with the time it was taken in milliseconds since the
    /// Unix epoch. Immutable; equal when longitude and latitude match, whatever the time. Its JSON
    /// shape is {"lng":..,"lat":..,"ts":..}.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GeoPoint
    {
        private const double EARTH_RADIUS_KM = 6371.0;

        public static readonly GeoPoint Zero = new GeoPoint(0, 0, 0);

        [JsonProperty("lng")]
        public double Longitude { get; private set; }

        [JsonProperty("lat")]
        public double Latitude { get; private set; }

        [JsonProperty("ts")]
        public long TimeStamp { get; private set; }

        /// <summary>
        /// Takes the current time as its time stamp.
        /// </summary>
        public GeoPoint(double longitude, double latitude) : this(longitude, latitude, EpochTime.CurrentMilliseconds)
        {
        }

        [JsonConstructor]
        public GeoPoint(double lng, double lat, long ts)
        {
            Longitude = lng;
            Latitude = lat;
            TimeStamp = ts;
        }

        /// <summary>
        /// LocationInfo.timestamp is in seconds since the epoch.
        /// </summary>
        public GeoPoint(LocationInfo locationInfo)
            : this(locationInfo.longitude, locationInfo.latitude, (long)(locationInfo.timestamp * 1000.0))
        {
        }

        public float LongitudeFloat { get { return (float)Longitude; } }

        public float LatitudeFloat { get { return (float)Latitude; } }

        /// <summary>
        /// The time stamp as a UTC DateTime.
        /// </summary>
        public DateTime DateTime { get { return EpochTime.DateTimeFromMilliseconds(TimeStamp); } }

        /// <summary>
        /// Great-circle distance by the haversine formula.
        /// </summary>
        public double GetDistanceKm(GeoPoint other)
        {
            double lat1 = ToRadians(Latitude), lat2 = ToRadians(other.Latitude);
            double dLat = lat2 - lat1;
            double dLng = ToRadians(other.Longitude - Longitude);

            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return EARTH_RADIUS_KM * c;
        }

        /// <summary>
        /// Initial bearing of the great circle towards other, in degrees 0..360 clockwise from north.
        /// </summary>
        public double GetBearing(GeoPoint other)
        {
            double lat1 = ToRadians(Latitude), lat2 = ToRadians(other.Latitude);
            double dLng = ToRadians(other.Longitude - Longitude);

            double y = Math.Sin(dLng) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (ToDegrees(Math.Atan2(y, x)) + 360.0) % 360.0;
        }

        /// <summary>
        /// The point reached by going distanceMeters along the great circle that starts at this point
        /// with the given bearing in degrees.
        /// </summary>
        public GeoPoint Translate(double distanceMeters, double bearingDeg)
        {
            double angular = distanceMeters / 1000.0 / EARTH_RADIUS_KM;
            double bearing = ToRadians(bearingDeg);
            double lat1 = ToRadians(Latitude), lng1 = ToRadians(Longitude);

            double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(angular) +
                Math.Cos(lat1) * Math.Sin(angular) * Math.Cos(bearing));
            double lng2 = lng1 + Math.Atan2(Math.Sin(bearing) * Math.Sin(angular) * Math.Cos(lat1),
                Math.Cos(angular) - Math.Sin(lat1) * Math.Sin(lat2));

            double lng = (ToDegrees(lng2) + 540.0) % 360.0 - 180.0;
            return new GeoPoint(lng, ToDegrees(lat2));
        }

        /// <summary>
        /// Shifts by the given degrees of longitude and latitude.
        /// </summary>
        public GeoPoint MoveBy(float deltaLongitude, float deltaLatitude)
        {
            return new GeoPoint(Longitude + deltaLongitude, Latitude + deltaLatitude);
        }

        /// <summary>
        /// The corners of a regular polygon around this point: one every edgeSpacingMeters along the
        /// circumference, at least minEdges, starting north and going clockwise.
        /// </summary>
        public GeoPoint[] GetCircleArea(double radiusMeters, double edgeSpacingMeters, int minEdges = 3)
        {
            int edges = (int)Math.Ceiling(2 * Math.PI * radiusMeters / edgeSpacingMeters);
            edges = Math.Max(edges, minEdges);

            var points = new GeoPoint[edges];
            for (int i = 0; i < edges; i++)
            {
                points[i] = Translate(radiusMeters, 360.0 * i / edges);
            }
            return points;
        }

        /// <summary>
        /// "latitude, longitude" with the given number of decimals, e.g. "47.37458, 8.53947".
        /// </summary>
        public string ToCoordinateString(int decimals = 6)
        {
            string format = "F" + decimals;
            return Latitude.ToString(format, CultureInfo.InvariantCulture) + ", " +
                Longitude.ToString(format, CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            var other = obj as GeoPoint;
            return !ReferenceEquals(other, null) && Longitude == other.Longitude && Latitude == other.Latitude;
        }

        /// <summary>
        /// Same place (see Equals); the pollers announce a location only when it differs by this.
        /// </summary>
        public static bool operator ==(GeoPoint a, GeoPoint b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(GeoPoint a, GeoPoint b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return Longitude.GetHashCode() * 397 ^ Latitude.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("[GeoPoint: lng={0}, lat={1}, ts={2}]", Longitude, Latitude, TimeStamp);
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        private static double ToDegrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }
    }
}
