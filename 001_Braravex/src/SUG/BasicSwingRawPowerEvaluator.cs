/*
 * Rates a swing's power from its strongest axis. For each of X, Y and Z it averages the five
 * largest absolute readings. It then takes the biggest of the three averages and divides it by 5.
 */
using Braravex.Engine.Input;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Braravex.SUG
{
    public class BasicSwingRawPowerEvaluator : SwingRawPowerEvaluator
    {
        private const int AVERAGE_SAMPLE_SIZE = 5;
        private const float ACCELERATION_MAXIMUM_FOR_MAX_POWER = 5;

        public BasicSwingRawPowerEvaluator()
        {
        }

        public override string GetVersion()
        {
            return "0.0.0";
        }

        public override float Evaluate(RawSwing swingData)
        {
            // Average throws on an empty sequence, so a swing without samples is rated 0 before
            // any axis is read.
            if (swingData.SampleCount == 0)
                return 0;

            var enumerables = new List<List<float>> {
                swingData.ValuesX.ToList(),
                swingData.ValuesY.ToList(),
                swingData.ValuesZ.ToList()
            };

            var averages = new List<float>();
            foreach (var values in enumerables)
            {
                var average =
                    values
                        .Select(x => Mathf.Abs(x))
                        .OrderByDescending(x => x)
                        .Take(AVERAGE_SAMPLE_SIZE)
                        .Average();

                averages.Add(average);
            }

            var highestAverage = averages.Max();
            // The result is not clamped. An X top five of 6, 5, 4, 3 and 2 averages 4 and gives
            // 0.8, while any average above 5 gives a result above 1.
            var highestAverageNormalized = highestAverage / ACCELERATION_MAXIMUM_FOR_MAX_POWER;

            return highestAverageNormalized;
        }
    }
}
