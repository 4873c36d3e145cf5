/*
 * Builds a ReplayData from a hard-coded route of six points, giving each point a millisecond
 * timestamp derived from the current time. The private struct pairs each point with a delay, and
 * GetMockData turns those delays into absolute times before the list reaches the base constructor.
 */
using System.Collections.Generic;
using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;

namespace Braravex.SUG
{
    public class MockReplayData : ReplayData
    {
        public MockReplayData(): base(MockReplayData.GetMockData())
        {
        }

        private static List<GeoPoint> GetMockData()
        {
            List<GeoPoint> newData = new List<GeoPoint>();

            long currentTime = EpochTime.CurrentMilliseconds;

            List<MockDataStruct> mockData = new List<MockDataStruct>()
            {
                new MockDataStruct(0, 	OSMGeoPointConverter.OsmToGeoPoint("47.37910/8.54390")),
                new MockDataStruct(4000,  OSMGeoPointConverter.OsmToGeoPoint("47.38067/8.54686")),
                new MockDataStruct(500,  OSMGeoPointConverter.OsmToGeoPoint("47.38089/8.55090")),
                new MockDataStruct(500,  OSMGeoPointConverter.OsmToGeoPoint("47.38045/8.55078")),
                new MockDataStruct(200,  OSMGeoPointConverter.OsmToGeoPoint("47.38039/8.55186")),
                new MockDataStruct(2000,  OSMGeoPointConverter.OsmToGeoPoint("47.38011/8.55187"))
            };
            
            // Delays are offsets from the previous point, not from the start: with delays 0, 4000,
            // 500, 500, 200 and 2000, the timestamps are now plus 0, 4000, 4500, 5000, 5200 and
            // 7200 ms.
            long timeTemp = currentTime;
            foreach(MockDataStruct mockRow in mockData)
            {
                timeTemp += mockRow.Delay;
                // Rebuilds each point with the accumulated time attached, keeping its longitude
                // and latitude.
                newData.Add(new GeoPoint(mockRow.GeoPoint.Longitude, mockRow.GeoPoint.Latitude, timeTemp));
            }
            
            return newData;
        }

        /// <summary>
        /// Immutable pairing of a delay in milliseconds with the point reached after it.
        /// </summary>
        private struct MockDataStruct
        {
            private readonly long delay;
            private readonly GeoPoint geoPoint;

            public MockDataStruct(long delay, GeoPoint geoPoint)
            {
                this.delay = delay;
                this.geoPoint = geoPoint;
            }
            
            public long Delay
            {
                get { return this.delay; }
            }
            
            public GeoPoint GeoPoint
            {
                get { return this.geoPoint; }
            }            
        }
    }
}
