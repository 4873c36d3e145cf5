/*
 * Turns normalized power into a flight distance by linear interpolation over a club's minimum,
 * optimal and maximum distances.
 */
using UnityEngine;

namespace Braravex.SUG {

    public class SwingDistanceEvaluator {

        public float Evaluate(float normalizedPower, float quality, float clubMinDistance, float clubOptimalDistance, float clubMaxDistance, float clubMaxNormalizedPower) {

            Debug.LogFormat("Evaluate@SwingDistanceEvaluator. normalizedPower={0}, clubOptimalDistance={1}",normalizedPower, clubOptimalDistance);

            // Up to 1 it interpolates from minimum to optimal; above 1 it interpolates from
            // optimal to maximum across the headroom. Mathf.Lerp clamps t, so power 0.5 over
            // 100..200 gives 150, and power past the club maximum stays at the maximum distance.
            if (normalizedPower <= 1f) {
                return Mathf.Lerp(clubMinDistance, clubOptimalDistance, normalizedPower);
            } else {
                float t = (normalizedPower - 1f) / (clubMaxNormalizedPower - 1f);
                return Mathf.Lerp(clubOptimalDistance, clubMaxDistance, t);
            }

        }

    }

}
