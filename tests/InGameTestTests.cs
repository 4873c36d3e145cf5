using Braravex.Testing;
using Xunit;

namespace Braravex.Tests
{
    public class InGameTestTests
    {
        private class FailingTest : Test
        {
            public override TestResult Run()
            {
                Assert(1 + 1, 2, "sum");
                Assert("a", "b", "letters");
                return GetResult();
            }
        }

        [Fact]
        public void TestResultListsOnlyTheFailedChecks()
        {
            Assert.True(new ExampleTest().Run().Passed);

            var result = new FailingTest().Run();
            Assert.False(result.Passed);
            Assert.Equal(new[] { "letters: expected b, was a" }, result.Failures);
        }
    }
}
