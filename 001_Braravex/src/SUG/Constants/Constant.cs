/*
 * Gathers shared constants: Unity layer, sorting layer and tag names, field validity colors,
 * offsets for map elements, the degrees in a circle and per-platform version numbers.
 */
using System;

using UnityEngine;

using Braravex.Constants;

namespace Braravex.SUG.Constants
{
    public static class Constant
    {
        /// <summary>
        /// Inside Constant, the name UnityEngine refers to this nested class, so engine types there
        /// must be reached through using directives or a global:: qualifier.
        /// </summary>
        public static class UnityEngine
        {
            public static class Layers
            {
                public static readonly Layer DEFAULT = (Layer)"Default";

                public static readonly Layer MAP = (Layer)"Map";

                public static readonly Layer POLYGON_MARKER = (Layer)"PolygonMarkers";
            }

            public static class SortingLayers
            {
                /// <summary>
                /// These strings only take effect if they match sorting layer names set up in the
                /// Unity project.
                /// </summary>
                public const string UI_BACK = "UI_BACK";

                public const string WORLD_MAP = "WORLD_MAP";

                public const string WORLD_MAP_LINE_RENDERING = "WORLD_MAP_LINE_RENDERING";

                public const string WORLD_MAP_MARKERS = "WORLD_MAP_MARKERS";

                public const string UI_FRONT = "UI_FRONT";
            }

            public static class Tags
            {
                public const string NO_COLLISION = "NO_COLLISION";
            }
        }

        public static class Colors
        {
            public static readonly Color INIT_FIELD = Color.black;
            /// <summary>
            /// The implicit Color32 to Color conversion divides each byte by 255, giving about
            /// (0.106, 0.729, 0.137, 1), an opaque green.
            /// </summary>
            public static readonly Color VALID_FIELD = new Color32(27, 186, 35, 255);
            public static readonly Color INVALID_FIELD = Color.red;
        }

        public static class Map
        {
            public static class MapElementOffset
            {
                public const float POLYGON_MARKER = 0.0011f;
                public const float CLUB_PREVIEW_LINE = 0.00111f;
                public const float BALL_FLIGHT_LINE = 0.0055f;
                public const float MAP_AREA_OUTLINE = 0.00111f;
            }
        }

        public static class Math
        {
            public const float CIRCLE = 360f;
        }

        public static class Version
        {
            public const int ANDROID = 1;
            public const int IOS = 1;
        }
    }
}
