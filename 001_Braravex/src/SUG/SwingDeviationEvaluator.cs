/*
 * Maps swing power and quality to a deviation between a club's minimum and maximum. The basic
 * evaluator blends overpower and inaccuracy, and the perfect one always returns the minimum.
 */
using System;
using UnityEngine;

namespace Braravex.SUG {

    public class BasicSwingDeviationEvaluator : SwingDeviationEvaluator {

        private const float POWER_OVERSHOOT_PERCENTAGE_FOR_MAX_DEVIATION = 0.25f;

        /// <summary>
        /// Averages overpower and inaccuracy (1 - quality) into a multiplier on the deviation
        /// range. Overpower is the part of normalizedPower above 1, taken as a fraction of the
        /// headroom up to clubMaxNormalizedPower, which therefore must exceed 1. For example, power
        /// 1.2, max 1.5 and quality 0.8 give 0.4 and 0.2, so the multiplier is 0.3; with deviations
        /// 2..12 the result is 5.
        /// </summary>
        public override float Evaluate(float normalizedPower, float quality, float clubMaxNormalizedPower, float clubMinDeviation, float clubMaxDeviation) {

            //overpower [0.0 .. 1.0]
            float overpower = Math.Max(0f, normalizedPower - 1f) / (clubMaxNormalizedPower - 1f);

            //inaccuracy [0.0 .. 1.0]
            float inaccuracy = 1f - quality;

            //result [0.0 .. 1.0]
            float resultMultiplier = (overpower + inaccuracy) / 2f;

            //deviation range is from min deviation to max deviation
            float deviationRange = clubMaxDeviation - clubMinDeviation;

            //determine deviation (not normalized )
            float deviation = clubMinDeviation + (resultMultiplier * deviationRange);

            return deviation;
        }
    }

    public class PerfectSwingDeviationEvaluator : SwingDeviationEvaluator {

        public override float Evaluate(float normalizedPower, float quality, float clubMaxNormalizedPower, float clubMinDeviation, float clubMaxDeviation) {
            return clubMinDeviation;
        }

    }

    public abstract class SwingDeviationEvaluator {

        public abstract float Evaluate(float normalizedPower, float quality, float clubMaxNormalizedPower, float clubMinDeviation, float clubMaxDeviation);

    }

}
