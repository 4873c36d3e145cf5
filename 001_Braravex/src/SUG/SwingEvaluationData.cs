/*
 * Immutable record of one evaluated swing. It holds the inputs (raw swing, club, bearing, start
 * point) and every derived value through to the target point. SwingEvaluationSystem builds it
 * directly; the JSON constructor rebuilds it from serialized data.
 */
using Braravex.Core;
using Braravex.Engine.Map;
using Newtonsoft.Json;

namespace Braravex.SUG {

    public class SwingEvaluationData {

        private readonly RawSwing rawSwing;
        private readonly Club club;
        private readonly double bearing;
        private readonly GeoPoint startPoint;
        private readonly float quality;
        private readonly float rawPower;
        private readonly float normalizedPower;
        private readonly float deviation;
        private readonly float distance;
        private readonly GeoPoint targetPoint;

        public SwingEvaluationData(RawSwing rawSwing, Club club, double bearing, GeoPoint startPoint, float quality, float rawPower, float normalizedPower, float deviation, float distance, GeoPoint targetPoint) {
            this.rawSwing = rawSwing;
            this.club = club;
            this.bearing = bearing;
            this.startPoint = startPoint;

            this.quality = quality;
            this.rawPower = rawPower;
            this.normalizedPower = normalizedPower;
            this.deviation = deviation;
            this.distance = distance;
            this.targetPoint = targetPoint;
        }

        /// <summary>
        /// Newtonsoft.Json binds these snake_case parameters to JSON properties by name. The club
        /// is looked up by UID through ClubSelectorSystem, so that system must be registered before
        /// deserializing. The raw swing stays null, and all numbers except the bearing are narrowed
        /// from double to float.
        /// </summary>
        [JsonConstructor]
        public SwingEvaluationData(double normalized_power, double distance, GeoPoint start_point, GeoPoint target_point, double deviation, string club, double quality, double bearing, double raw_power) :
            this(null, Main.GetSystem<ClubSelectorSystem>().GetByUID(club), bearing, start_point, (float) quality, (float) raw_power, (float) normalized_power, (float) deviation, (float) distance, target_point
        ) {}

        /// <summary>
        /// Null for instances created from JSON, since that path has no raw swing.
        /// </summary>
        public RawSwing RawSwing {
            get {
                return rawSwing;
            }
        }

        public Club Club {
            get {
                return club;
            }
        }

        public double Bearing {
            get {
                return bearing;
            }
        }

        public GeoPoint StartPoint {
            get {
                return startPoint;
            }
        }

        public float Quality {
            get {
                return quality;
            }
        }

        public float RawPower {
            get {
                return rawPower;
            }
        }

        public float NormalizedPower {
            get {
                return normalizedPower;
            }
        }

        public float Deviation {
            get {
                return deviation;
            }
        }

        public float Distance {
            get {
                return distance;
            }
        }

        public GeoPoint TargetPoint {
            get {
                return targetPoint;
            }
        }
    }

}
