using Braravex.SUG;
using Braravex.SUG.Networking;
using Xunit;

namespace Braravex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartValidatesAndLogsInTheThrowawayUser()
        {
            Harness.EnsureServer();
            Harness.Reset();
            Harness.Start();
            Harness.RunUntil(() => Harness.System<SUGUserManagementSystem>().IsLoggedIn, 20, "login");
        }
    }
}
