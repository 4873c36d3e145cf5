/*
 * Holds the outcome of one test run, as Test.GetResult builds it: the name, the number of checks
 * and the failure messages. The messages are copied into a new list, so later asserts on the test
 * leave this result unchanged.
 */
using System.Collections.Generic;

namespace Braravex.Testing
{
    public class TestResult
    {
        private readonly string testName;
        private readonly int assertCount;
        private readonly List<string> failures;

        public TestResult(string testName, int assertCount, IEnumerable<string> failures)
        {
            this.testName = testName;
            this.assertCount = assertCount;
            this.failures = new List<string>(failures);
        }

        public bool Passed { get { return failures.Count == 0; } }

        /// <summary>
        /// A read-only view, so callers cannot change the list that Passed and ToString rely on.
        /// </summary>
        public IList<string> Failures { get { return failures.AsReadOnly(); } }

        public override string ToString()
        {
            return string.Format("[{0}: {1}, {2} of {3} checks failed{4}]", testName, Passed ? "PASSED" : "FAILED",
                failures.Count, assertCount, failures.Count == 0 ? string.Empty : ": " + string.Join("; ", failures.ToArray()));
        }
    }
}
