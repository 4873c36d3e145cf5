/*
 * Checks the geometry and data helpers behind the golf map: great-circle distance, bearing and
 * translation between two fixed points, the generated hole outline with point-in-polygon tests,
 * JSON reading of swing replays and hole polygons, OSM text under a comma-decimal culture, framing
 * rectangles and the two-way dictionary. Most tests are pure calculations on GeoPoint values. One
 * test starts the whole game through Harness, so it needs Reset and Start before it reads the map.
 * The culture test changes the current culture and puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Braravex;
using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;
using Braravex.Extensions;
using Braravex.SUG;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Newtonsoft.Json;
using Xunit;

namespace Braravex.Tests
{
    public class GeoTests
    {
        /// <summary>
        /// Both fixtures pass longitude first, then latitude; the JSON test below confirms that
        /// order by comparing a corner against new GeoPoint(lng, lat).
        /// </summary>
        private static readonly GeoPoint Zurich = new GeoPoint(8.5417, 47.3769);
        private static readonly GeoPoint Basel = new GeoPoint(7.5898, 47.5476);

        [Fact]
        public void DistanceBearingAndTranslateFollowTheGreatCircleFromZurichToBasel()
        {
            // The distance is in kilometres and the bearings are in degrees clockwise from north.
            // The two bearings differ by 180.71 (285.21 against 104.50), not exactly 180, because
            // a great-circle course turns along the way.
            Assert.Equal(74.03, Zurich.GetDistanceKm(Basel), 2);
            Assert.Equal(285.21, Zurich.GetBearing(Basel), 2);
            Assert.Equal(104.50, Basel.GetBearing(Zurich), 2);

            // Translate takes metres, hence the factor 1000, and a bearing in degrees. Walking the
            // measured distance on the measured bearing must land within 0.001 km (one metre) of
            // Basel, so Translate inverts GetDistanceKm and GetBearing.
            var reached = Zurich.Translate(Zurich.GetDistanceKm(Basel) * 1000, Zurich.GetBearing(Basel));
            Assert.True(reached.GetDistanceKm(Basel) < 0.001);

            // Due north must keep the longitude to nine decimals, and 1000 m must come back as 1.0
            // km to six decimals.
            var north = Zurich.Translate(1000, 0);
            Assert.Equal(Zurich.Longitude, north.Longitude, 9);
            Assert.Equal(1.0, Zurich.GetDistanceKm(north), 6);
            Assert.Equal(90.0, Zurich.GetBearing(Zurich.Translate(1000, 90)), 2);
        }

        [Fact]
        public void MockHoleIsACircleOfEdgesAboutFiveMetresApartThatHoldsItsCentre()
        {
            // All 63 corners of the first polygon lie 0.05 km (50 m) from the centre. A
            // circumference of 2π·50 ≈ 314 m over 63 corners gives edges of about 5 m.
            var hole = MockHoleFactory.Create(Zurich);
            var outline = hole.Polygons[0].Coordinates;

            Assert.Equal(63, outline.Length);
            Assert.All(outline, p => Assert.Equal(0.05, Zurich.GetDistanceKm(p), 6));
            // GetCircleArea returns as many points as its third argument.
            Assert.Equal(24, Zurich.GetCircleArea(5, 5, 24).Length);

            // Corners are projected to 2D vectors before ContainsPoint. The centre must be inside,
            // and a point 60 m out on bearing 45, beyond the 50 m radius, must be outside.
            var polygon = outline.Select(OnlineMapsGeoPointConverter.GeoPointToVector2).ToArray();
            Assert.True(MathUtils.ContainsPoint(polygon, OnlineMapsGeoPointConverter.GeoPointToVector2(Zurich)));
            Assert.False(MathUtils.ContainsPoint(polygon, OnlineMapsGeoPointConverter.GeoPointToVector2(Zurich.Translate(60, 45))));
        }

        [Fact]
        public void ServerJsonGivesPointsAndHolePolygons()
        {
            // Replay points use the keys lng, lat and ts. First and Last are the first and last
            // array entries, so their timestamps differ by 3000 − 1000 = 2000.
            var result = JsonConvert.DeserializeObject<SwingResult>(
                "{\"coordinates\":[{\"lng\":8.5,\"lat\":47.3,\"ts\":1000},{\"lng\":8.6,\"lat\":47.4,\"ts\":3000}]," +
                "\"hit_target\":true,\"lost_ball\":false,\"hole_name\":\"A\",\"hit_count\":1}");
            Assert.Equal(8.6, result.Replay.Last.Longitude);
            Assert.Equal(47.3, result.Replay.First.Latitude);
            Assert.Equal(2000, result.Replay.Last.TimeStamp - result.Replay.First.TimeStamp);

            // A serialize-then-deserialize round trip must give an equal GeoPoint with its
            // timestamp intact.
            var again = JsonConvert.DeserializeObject<GeoPoint>(JsonConvert.SerializeObject(result.Replay.Last));
            Assert.Equal(result.Replay.Last, again);
            Assert.Equal(3000, again.TimeStamp);

            // The server sends polygon corners as [lat, lng].
            var hole = JsonConvert.DeserializeObject<HoleData>(
                "{\"id\":3,\"name\":\"H3\",\"lng\":8.5,\"lat\":47.5," +
                "\"polygons\":[[[47.49,8.49],[47.49,8.51],[47.51,8.51],[47.51,8.49]]]}");
            // The first corner [47.49, 8.49] must read as GeoPoint(8.49, 47.49). The hole centre
            // (8.5, 47.5) lies inside the square spanning 8.49–8.51 by 47.49–47.51.
            var corners = hole.Polygons[0].Coordinates;
            Assert.Equal(new GeoPoint(8.49, 47.49), corners[0]);
            Assert.True(MathUtils.ContainsPoint(corners.Select(OnlineMapsGeoPointConverter.GeoPointToVector2).ToArray(),
                OnlineMapsGeoPointConverter.GeoPointToVector2(hole.CenterPoint)));
        }

        [Fact]
        public void LinePointsStayPutWhenTheMapTiltsForTheReplay()
        {
            // The whole game has to run so that MapControlSystem and its tile-set control exist.
            Harness.Reset();
            Harness.Start();
            var map = Harness.System<MapControlSystem>();
            var control = (OnlineMapsTileSetControl)map.OnlineMapsControl;
            map.SetMapPosition(Zurich);
            var line = new UnityEngine.GameObject("BallLine", typeof(UnityEngine.RectTransform)).GetComponent<UnityEngine.RectTransform>();
            // The line is parented under the map's BallFlightLineDrawerRoot, so it shares the map
            // root's tilt.
            line.SetParent(map.OnlineMapsRootTransform.FindComponent<UnityEngine.Transform>("BallFlightLineDrawerRoot"), false);
            var points = new[] { Zurich, Zurich.Translate(50, 45) };

            // The points are in the line's own space, which tilts with the map: the angled view must not move them on it.
            var flat = VectrosityOnlineMapsDrawUtility.GeoPointToVectorCoordinates(line, control, points, 0.0055f);
            map.SetMapViewType(MapViewType.ANGLED);
            // Running 1.1 s of frames gives the switch to the angled view time to finish. After
            // that the root's x angle must read 55 degrees.
            Harness.Run(1.1f);
            Assert.Equal(55, map.OnlineMapsRootTransform.localEulerAngles.x, 1);
            var tilted = VectrosityOnlineMapsDrawUtility.GeoPointToVectorCoordinates(line, control, points, 0.0055f);
            // Each point may move at most 0.0005 units between the flat and the tilted conversion.
            Assert.All(flat.Zip(tilted, (a, b) => (a - b).magnitude), d => Assert.InRange(d, 0, 0.0005));
        }

        [Fact]
        public void OsmTextUsesADecimalPointOnADeviceWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // The de-DE culture writes numbers with a decimal comma, so any culture-dependent
            // formatting or parsing would show up here.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var start = new MockReplayData().First;
                // The replay's first point must still come out as these numbers under the comma
                // culture.
                Assert.Equal((47.3791, 8.5439), (Math.Round(start.Latitude, 4), Math.Round(start.Longitude, 4)));
                // OSM text puts latitude first, then longitude, separated by "/" and with decimal
                // points.
                Assert.Equal("47.3769/8.5417", OSMGeoPointConverter.GeoPointToOsm(Zurich));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FramingRectContainsThePointsWithHalfTheirSpanOnEachSide()
        {
            // With margins of 0.5, the longitude span is 8.5417 − 7.5898 = 0.9519, so
            // Min.Longitude = 7.5898 − 0.47595 = 7.11385. The latitude span is 47.5476 − 47.3769 =
            // 0.1707, so Max.Latitude = 47.5476 + 0.08535 = 47.63295.
            var rect = GeoRect.FromContainedPoints(0.5f, 0.5f, new List<GeoPoint> { Basel, Zurich });

            Assert.Equal(Basel.Longitude - 0.5 * (Zurich.Longitude - Basel.Longitude), rect.Min.Longitude, 9);
            Assert.Equal(Basel.Latitude + 0.5 * (Basel.Latitude - Zurich.Latitude), rect.Max.Latitude, 9);

            // The seed 1 makes the 20 random samples repeatable.
            var random = new System.Random(1);
            for (int i = 0; i < 20; i++)
            {
                var p = rect.RandomInsideArea(random);
                Assert.InRange(p.Longitude, rect.Min.Longitude, rect.Max.Longitude);
                Assert.InRange(p.Latitude, rect.Min.Latitude, rect.Max.Latitude);
            }
        }

        [Fact]
        public void TwoWayMapOfTheMarkersStaysOneToOneWhenAnEntryIsSetAgain()
        {
            // Setting "a" to 3 must drop value 1 and make 3 look up "a". Setting value 2 to "c"
            // replaces key "b".
            var map = new BiDictionary<string, int>();
            map.Add("a", 1);
            map.Add("b", 2);
            map["a"] = 3;
            Assert.False(map.ContainsValue(1));
            Assert.Equal("a", map[3]);
            map[2] = "c";
            Assert.False(map.ContainsKey("b"));
            Assert.Equal(2, map["c"]);
            // A value another key holds moves to the key set.
            map["c"] = 3;
            // The value 3 leaves "a", and the old value 2 of "c" is dropped, so a single pair
            // remains.
            Assert.Equal(new[] { ("c", 3) }, map.Select(p => (p.Key, p.Value)));
            Assert.Equal(new[] { 3 }, map.Values);
            Assert.Equal(1, map.Count);
        }
    }
}
