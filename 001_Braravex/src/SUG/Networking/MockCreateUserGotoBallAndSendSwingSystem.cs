/*
 * Drives one scripted pass through the live API once server validation has succeeded: Start queues
 * a registration one frame later, and each response handler issues the next request, register then
 * login then send position then send swing, ending with a log of the swing result. Every step
 * reuses the same generated user name, the email derived from it and the fixed password, which is
 * what lets the login match the registration. No handler looks at the response it receives before
 * moving on.
 */
using Braravex.Engine.Map;
using Braravex.Engine.Networking;
using System;
using UnityEngine;

namespace Braravex.SUG.Networking
{
    /// <summary>
    /// This should only be used as a bootstrap of the
    /// <i>SendSwingTest</i> scene separately. This mocks
    /// the flow for the following steps:
    /// 
    /// 1. Register a new user
    /// 2. Login the new user 
    /// 3. Send the position of the player to the hole (which make it possible to send swings)
    /// 4. Send a manipulated swing result
    /// </summary>
    public class MockCreateUserGotoBallAndSendSwingSystem : ISystem
    {
        private const int TOURNAMENT_ID = 1;
        private const string PASSWORD = "12345";

        private readonly string userName;

        private readonly GeoPoint HOLE_LOCATION = new GeoPoint(8.534524, 47.371051);
        
        public MockCreateUserGotoBallAndSendSwingSystem()
        {
            // A format made only of # placeholders prints every integer digit, so a value of
            // 123456 gives the name Test123456.
            this.userName = "Test" + EpochTime.CurrentMilliseconds.ToString("####");
        }

        #region Public
        public void Tick()
        {
        }

        public void PostInitialize()
        {
            // OnServerInfoUpdated is raised before OnValidationSuccessful, so the SUG URI builder
            // already has the server address when Start runs.
            Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += Start;
        }

        public void Reset()
        {
        }
        #endregion

        #region Private

        private string EmailAddress
        {
            get
            {
                return userName + "@testmail.example";
            }
        }

        private void Start()
        {
            var uriBuilder = (SUGUriBuilderSystem)Main.GetSystem<UriBuilderSystem>();
            var userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();
            SlaveMB.Self.ExecuteNextFrame(() =>
            {
                // The date of birth is today's date as dd.MM.yy, and the operating system string
                // is URL-escaped before it is sent.
                userManagementSystem.Register(this.userName, EmailAddress, PASSWORD, "Test", "User", "0765555555", DateTime.Now.ToString("dd.MM.yy"), "0", I2.Loc.LocalizationManager.CurrentLanguageCode, WWW.EscapeURL(SystemInfo.operatingSystem), HandleOnRegisterResponseReceived);
            });
        }

        private void HandleOnRegisterResponseReceived(RegisterResponse registerResponse)
        {
            var userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();
            userManagementSystem.Login(new SUGLoginData(EmailAddress, PASSWORD), HandleOnLoginResponseReceived);
        }

        private void HandleOnLoginResponseReceived(LoginResponse loginResponse)
        {
            var dataProvider = Main.GetSystem<SUGDataProvider>();
            // Sent under the same TOURNAMENT_ID as the swing request, which is issued only from
            // this request's callback.
            dataProvider.Request<SimpleResponse>(new SendPosition(TOURNAMENT_ID, HOLE_LOCATION), HandleOnSendPositionResponseReceived);
        }

        private void HandleOnSendPositionResponseReceived(SimpleResponse response)
        {
            var dataProvider = Main.GetSystem<SUGDataProvider>();
            dataProvider.Request<SendSwingResponse>(new SendSwing(TOURNAMENT_ID, 45, new Club(1, "FOO", "FOO", "FOO", 0, 0, 0, 0, 0, 0, 0), new MockRawSwing()), HandleOnSendSwingResponseReceived);
        }

        private void HandleOnSendSwingResponseReceived(SendSwingResponse response)
        {
            Debug.Log("HandleOnSendSwingResponseReceived@MockCreateUserGotoBallAndSendSwingSystem: response=" + response);
        }

        #endregion

    }
}
