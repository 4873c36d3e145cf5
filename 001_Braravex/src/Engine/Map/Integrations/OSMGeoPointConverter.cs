/*
 * Converts between a GeoPoint and the text form "latitude/longitude". Reading splits on '/',
 * parses each part as a float and builds the GeoPoint with the second part first, so "52.5/13.4"
 * gives GeoPoint(13.4, 52.5).
 */
using System;
using System.Globalization;

namespace Braravex.Engine.Map.Integrations
{
    public static class OSMGeoPointConverter
    {
        public static string GeoPointToOsm(GeoPoint geoPoint)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", geoPoint.Latitude, geoPoint.Longitude);
        }
        
        
        public static GeoPoint OsmToGeoPoint(string osmUrlAppendix)
        {
            string[] positions = osmUrlAppendix.Split('/');
            
            // Any text without exactly one '/' fails here: "1/2/3" gives three parts and text with
            // no slash gives one.
            if (positions.Length != 2)
            {
                throw new Exception(
                    "Invalid OSM string: " + osmUrlAppendix +
                    ". Make sure it is in the following format: longitude/latitude");
            }
            
            // Parsed in the invariant culture, as the text has a decimal point on every device.
            float lat = Convert.ToSingle(positions[0], CultureInfo.InvariantCulture);
            float lng = Convert.ToSingle(positions[1], CultureInfo.InvariantCulture);
            
            return new GeoPoint(lng, lat);
        }
    }
}
