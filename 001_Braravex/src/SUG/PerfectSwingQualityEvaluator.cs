/*
 * Quality evaluator that rates every swing as perfect.
 */
namespace Braravex.SUG
{
    public class PerfectSwingQualityEvaluator : SwingQualityEvaluator
    {
        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }

        public override string GetVersion()
        {
            return "1.0.0";
        }

        public override float Evaluate(RawSwing swingData)
        {
            // Returns 1 for any input, including null, since swingData is never read.
            return 1f;
        }
    }
}
