/*
 * Registers the systems the swing test needs: runtime context, the mock flow, file IO, user
 * management, friends, the game and validation URI builders, the server data provider and
 * validation control.
 */
using Braravex.SUG.Networking;
using Braravex.IO;

namespace Braravex.SUG
{
    public class SendSwingTestController : AppController
    {
        public SendSwingTestController()
        {
        }

        protected override void InitializeSystems()
        {
            base.InitializeSystems();
            Locator.Add<RuntimeContextSystem>();
            
            // We use the production dataprovider here because the mock needs to
            // connect to our Web API
            Locator.Add<MockCreateUserGotoBallAndSendSwingSystem>();
            Locator.Add<IOSystem>(new IOSystem(new PersistentSaveHandler(), new PersistentFallbackLoadHandler()));
            Locator.Add<SUGUserManagementSystem>();
            Locator.Add<FriendManagerSystem>();
            // Registered under UriBuilderSystem, which the mock's cast of
            // Main.GetSystem<UriBuilderSystem>() to SUGUriBuilderSystem relies on.
            Locator.Add<Braravex.Engine.Networking.UriBuilderSystem, SUGUriBuilderSystem>();
            Locator.Add<SUGDataProvider, ServerSUGDataProvider>();
            Locator.Add<ValidationServerControlSystem>();
            Locator.Add<ValidationServerUriBuilderSystem>();
        }
    }
}
