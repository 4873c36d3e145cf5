using System.Collections.Generic;

namespace Braravex.Testing
{
    /// <summary>
    /// An in-game test: Run makes its checks with Assert and returns GetResult, which lists every
    /// check that failed.
    /// </summary>
    public abstract class Test
    {
        private readonly List<string> failures = new List<string>();
        private int assertCount;

        public abstract TestResult Run();

        protected void Assert<T>(T actual, T expected, string label = null)
        {
            assertCount++;
            if (!EqualityComparer<T>.Default.Equals(actual, expected))
            {
                failures.Add(string.Format("{0}: expected {1}, was {2}",
                    label ?? "Assert #" + assertCount, expected, actual));
            }
        }

        protected TestResult GetResult()
        {
            return new TestResult(GetType().Name, assertCount, failures);
        }
    }
}
