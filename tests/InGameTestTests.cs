/*
 * Checks the in-game Test base class: ExampleTest passes, and SoundSystemTest passes after
 * EngineStandIn.Reset. FailingTest shows that Assert takes the actual value first and that
 * Failures lists only the failed check, as "name: expected X, was Y".
 */
using Braravex.Testing;
using Braravex.Unity.Engine.Audio.Testing;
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
            UnityEngine.EngineStandIn.Reset();
            var sound = new SoundSystemTest().Run();
            Assert.True(sound.Passed, sound.ToString());

            var result = new FailingTest().Run();
            Assert.False(result.Passed);
            Assert.Equal(new[] { "letters: expected b, was a" }, result.Failures);
        }
    }
}
