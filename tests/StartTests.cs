using System;
using System.Text.RegularExpressions;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Xunit;

namespace Braravex.Tests
{
    public class StartTests
    {
        /// <summary>The start in the editor: validation, the config patched by onAppStart, the throwaway user, splash → language.</summary>
        [Fact]
        public void StartValidatesPatchesTheConfigAndLogsInTheThrowawayUser()
        {
            Harness.EnsureServer();
            Harness.Reset();
            // Captures the log, where the state change shows as "S_0_4_SPLASH_SCREEN ->
            // S_0_0_LANGUAGE_SELECTION".
            using var log = new ProgramsTests.LogCapture();
            Harness.Start();
            Assert.Equal(SUGGameStates.S_0_4_SPLASH_SCREEN, Harness.State);
            var config = Harness.System<SUGConfigReaderSystem>();
            // Read before the patch lands; the wait below ends only once onAppStart has changed
            // it.
            long defaultCt = config.Config.ct;

            var users = Harness.System<SUGUserManagementSystem>();
            Assert.IsType<CreateAndLoginNewUserMockSUGUserManagementSystem>(users);
            Harness.RunUntil(() => users.PlayerID > 0 && config.Config.ct != defaultCt, 20, "validation, config and login");
            // The patched ct is the server's time in Unix milliseconds, within the last minute.
            Assert.InRange(config.Config.ct, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            // Email "test" plus six upper-case letters or digits; the username is "Test" plus the
            // same six.
            var match = Regex.Match(users.LoginData.Email, "^test([A-Z0-9]{6})@testmail\\.example$");
            Assert.True(match.Success, users.LoginData.Email);
            Assert.Equal("Test" + match.Groups[1].Value, users.LoginData.Username);

            Harness.RunUntil(() => Harness.State != SUGGameStates.S_0_4_SPLASH_SCREEN, 20, "the splash screen to end");
            Assert.Equal(SUGGameStates.S_0_0_LANGUAGE_SELECTION, Harness.State);
            Assert.Contains("S_0_4_SPLASH_SCREEN -> S_0_0_LANGUAGE_SELECTION", log.Text);
        }
    }
}
