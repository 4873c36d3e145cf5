/*
 * Computes where a swing lands. It turns the given direction by a random offset scaled by the
 * deviation, then moves the start point the given distance in that direction.
 */
using Braravex.Engine.Input;
using Braravex.Engine.Map;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.SUG
{
    public class SwingTargetEvaluator
    {
        private readonly System.Random rnd;

        public SwingTargetEvaluator()
        {
            rnd = new System.Random();
        }

        public GeoPoint Evaluate(GeoPoint startPoint, float direction, float distanceMeters, float deviation)
        {
            Debug.Log("Evaluate@SwingTargetEvaluator: distanceMeters=" + distanceMeters);

            // With deviation 10 and a NextFloat value of 0.2, the offset is (0.5 − 0.2) × 10 = 3
            // degrees, so a direction of 90 becomes 93 before Wrap.
            float deviationDegrees = (0.5f - rnd.NextFloat()) * deviation;
            direction = direction + deviationDegrees;
            direction = direction.Wrap(0, 360);
            GeoPoint newPoint = startPoint.Translate(distanceMeters, direction);
            return newPoint;
        }
    }
}
