/*
 * Runs the swing evaluation pipeline. Quality and raw power come from the raw swing, and raw power
 * is normalized against the club's optimal and maximum power. Normalized power, with quality,
 * gives deviation and distance, and these together with the start point and bearing place the
 * target point. The evaluators are fixed at construction by the MODE constant and exposed
 * read-only so other systems can reuse them.
 */
using System;
using Braravex.Core;
using Braravex.Engine.Map;

namespace Braravex.SUG {

    public class SwingEvaluationSystem : ISystem {

        private readonly SwingQualityEvaluator qualityEvaluator;
        private readonly SwingRawPowerEvaluator rawPowerEvaluator;
        private readonly SwingNormalizedPowerEvaluator normalizedPowerEvaluator;
        private readonly SwingDeviationEvaluator deviationEvaluator;
        private readonly SwingDistanceEvaluator distanceEvaluator;
        private readonly SwingTargetEvaluator targetEvaluator;

        private enum Mode {
            DEFAULT,
            PERFECT
        }
        /// <summary>
        /// Because this is a constant, only the matching branch of the constructor's switch ever
        /// takes effect. PERFECT replaces normalized power with 1 and deviation with the club
        /// minimum.
        /// </summary>
        private const Mode MODE = Mode.DEFAULT;

        public SwingQualityEvaluator QualityEvaluator {
            get {
                return qualityEvaluator;
            }
        }

        public SwingRawPowerEvaluator RawPowerEvaluator {
            get {
                return rawPowerEvaluator;
            }
        }

        public SwingNormalizedPowerEvaluator NormalizedPowerEvaluator {
            get {
                return normalizedPowerEvaluator;
            }
        }

        public SwingDeviationEvaluator DeviationEvaluator {
            get {
                return deviationEvaluator;
            }
        }

        public SwingDistanceEvaluator DistanceEvaluator {
            get {
                return distanceEvaluator;
            }
        }

        public SwingTargetEvaluator TargetEvaluator {
            get {
                return targetEvaluator;
            }
        }

        public SwingEvaluationSystem() {
            rawPowerEvaluator = new BasicSwingRawPowerEvaluator();
            distanceEvaluator = new SwingDistanceEvaluator();
            targetEvaluator = new SwingTargetEvaluator();

            // Readonly evaluator fields can only be assigned in the constructor, so the mode is
            // chosen here.
            switch (MODE) {
                case Mode.DEFAULT:
                    qualityEvaluator = new BasicSwingQualityEvaluator(0f, 0.65f);
                    normalizedPowerEvaluator = new BasicSwingNormalizedPowerEvaluator();
                    deviationEvaluator = new BasicSwingDeviationEvaluator();
                    break;

                case Mode.PERFECT:
                    qualityEvaluator = new BasicSwingQualityEvaluator(0f, 0.65f);
                    normalizedPowerEvaluator = new PerfectSwingNormalizedPowerEvaluator();
                    deviationEvaluator = new PerfectSwingDeviationEvaluator();
                    break;
            }
        }

        public void Tick() {}

        public void PostInitialize() {}

        public void Reset() {}

        /// <summary>
        /// Each step needs earlier results: deviation and distance depend on normalized power, and
        /// the target depends on distance and deviation, so the order must be kept.
        /// </summary>
        public SwingEvaluationData EvaluateSwing(RawSwing rawSwing, Club club, double bearing, GeoPoint startPoint) {

            // Null inputs throw before any evaluator runs, so no partial result is built.
            if (rawSwing == null) {
                throw new ArgumentNullException("rawSwing");
            }
            if (club == null) {
                throw new ArgumentNullException("club");
            }
            if (startPoint == null) {
                throw new ArgumentNullException("startPoint");
            }

            float quality = qualityEvaluator.Evaluate(rawSwing);
            float rawPower = rawPowerEvaluator.Evaluate(rawSwing);
            float normalizedPower = normalizedPowerEvaluator.Evaluate(rawPower, club.OptimalPower, club.MaxPower);
            float deviation = deviationEvaluator.Evaluate(normalizedPower, quality, club.MaxNormalizedPower, club.MinDeviation, club.MaxDeviation);
            float distance = distanceEvaluator.Evaluate(normalizedPower, quality, club.MinDistanceMeters, club.OptimalDistanceMeters, club.MaxDistanceMeters, club.MaxNormalizedPower);
            // The target evaluator takes a float bearing, so the value is narrowed here while the
            // result keeps the double.
            GeoPoint targetPoint = targetEvaluator.Evaluate(startPoint, (float) bearing, distance, deviation);

            return new SwingEvaluationData(rawSwing, club, bearing, startPoint, quality, rawPower, normalizedPower, deviation, distance, targetPoint);
        }
        
    }

}
