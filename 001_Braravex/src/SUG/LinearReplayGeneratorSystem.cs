/*
 * Turns a start and end point into a two-point ReplayData whose flight time grows with the
 * distance between them. The first point is stamped with the current epoch time in milliseconds
 * and the second with that time plus the computed duration, so playback moves the ball from one to
 * the other over that span.
 */
using System;
using System.Collections.Generic;

using Braravex.Engine.Map;

namespace Braravex.SUG
{
    /// <summary>
    /// Generates a linear `ReplayData` between two points.
    /// </summary>
    public class LinearReplayGeneratorSystem : ISystem
    {
        /// <summary>
        /// Seconds of flight per meter of distance; the constructor with no arguments uses this
        /// rate.
        /// </summary>
        private const double DEFAULT_TRAVEL_TIME_PER_METER_SECONDS = 0.0175f; // .0175
        private const double MIN_TRAVEL_TIME = 2; // in seconds

        private readonly double travelTimePerMeterSeconds;

        public LinearReplayGeneratorSystem(double travelTimePerMeterSeconds)
        {
            this.travelTimePerMeterSeconds = travelTimePerMeterSeconds;
        }

        public LinearReplayGeneratorSystem() : this(DEFAULT_TRAVEL_TIME_PER_METER_SECONDS)
        {
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }

        public ReplayData GenerateReplay(GeoPoint startPoint, GeoPoint endPoint)
        {
            // travel time
            double distanceInMeters = startPoint.GetDistanceKm(endPoint) * 1000.0;
            // Example: 1000 m × 0.0175 = 17.5 s, while 50 m gives 0.875 s, which is raised to the
            // 2 s floor.
            double replayTimeSeconds = Math.Max(distanceInMeters * travelTimePerMeterSeconds, MIN_TRAVEL_TIME);
            // Rounded to whole milliseconds, so 17.5 s becomes 17500 ms.
            long totalTimeDifferenceMillis = (int)Math.Round(replayTimeSeconds * 1000.0);

            long t1 = EpochTime.CurrentMilliseconds;
            long t2 = t1 + totalTimeDifferenceMillis;

            List<GeoPoint> data = new List<GeoPoint>()
            {
                new GeoPoint(startPoint.Longitude, startPoint.Latitude, t1),
                new GeoPoint(endPoint.Longitude, endPoint.Latitude, t2)
            };

            ReplayData replayData = new ReplayData(data);

            return replayData;
        }
    }
}
