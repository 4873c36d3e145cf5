/*
 * Base for evaluators that turn a recorded swing into a quality score.
 */
namespace Braravex.SUG
{
    public abstract class SwingQualityEvaluator
    {
        public abstract string GetVersion();

        public abstract float Evaluate(RawSwing swingData);
    }
}
