/*
 * Converts raw swing power to a multiple of the club's optimal power. The basic evaluator clips at
 * the club maximum, and the perfect one always returns 1.
 */
using System;

namespace Braravex.SUG {

    public class BasicSwingNormalizedPowerEvaluator : SwingNormalizedPowerEvaluator {

        public override string GetVersion() {
            return "1.0.0";
        }

        public override float Evaluate(float rawPower, float clubOptimalRawPower, float clubMaxRawPower) {

            // Clipping caps the result at maximum over optimal. For example, with optimal 100 and
            // maximum 150, raw 120 gives 1.2 and raw 200 gives 1.5. Optimal power must be
            // non-zero.
            float clippedValue = Math.Min(rawPower, clubMaxRawPower);
            float normalizedPower = clippedValue / clubOptimalRawPower;
            return normalizedPower;
        }
    }

    public class PerfectSwingNormalizedPowerEvaluator : SwingNormalizedPowerEvaluator {
        public override string GetVersion() {
            return "1.0.0";
        }

        public override float Evaluate(float rawPower, float clubOptimalRawPower, float clubMaxRawPower) {
            return 1f;
        }
    }

    public abstract class SwingNormalizedPowerEvaluator {
        public abstract string GetVersion();
        public abstract float Evaluate (float rawPower, float clubOptimalRawPower, float clubMaxRawPower);
    }

}
