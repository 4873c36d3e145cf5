/*
 * Base for evaluators that turn a recorded swing into a power value.
 */
namespace Braravex.SUG
{
    public abstract class SwingRawPowerEvaluator
    {
        public abstract string GetVersion();

        public abstract float Evaluate(RawSwing swingData);
    }
}
