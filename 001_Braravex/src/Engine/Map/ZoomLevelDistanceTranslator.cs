/*
 * Rescales a distance between map zoom levels, doubling it per level up and halving it per level
 * down; from zoom 10 to 12, 100 becomes 400.
 */
using System;

namespace Braravex.Engine.Map
{
    public static class ZoomLevelDistanceTranslator
    {
        public static double Translate(double distance, int sourceZoom, int destinationZoom)
        {
            int offsetLevel = destinationZoom - sourceZoom;
            
            if (offsetLevel > 0)
            {
                return distance * Math.Pow(2, offsetLevel);
            }
            else if (offsetLevel < 0)
            {
                return distance / Math.Pow(2, -offsetLevel);
            }
            else
            {
                return distance;
            }
        }
    }
}
