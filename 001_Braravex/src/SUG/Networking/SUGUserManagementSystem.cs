/*
 * Manages the player session on top of SUGDataProvider. The constructor loads saved credentials
 * from disk, PostInitialize takes the data provider and subscribes to validation success, and from
 * then on a validated server triggers an automatic login with any saved credentials. Login,
 * register, password reset and Facebook checks each send one request; only logins pass through
 * HandleOnLoginComplete, which saves credentials, stores the session and notifies callers. The
 * mock subclass replaces the automatic login with registering a fresh random user and logging it
 * in.
 */
using Braravex.Engine.Networking;
using UnityEngine;
using System;
using System.Linq;
using Braravex.IO;

namespace Braravex.SUG.Networking
{
    /// <summary>
    /// A test variant whose credentials are generated per instance instead of being taken from
    /// disk.
    /// </summary>
    public class CreateAndLoginNewUserMockSUGUserManagementSystem : SUGUserManagementSystem
    {
        private const string PW = "12345";

        private readonly string username;
        private readonly string email;
        private readonly System.Random rnd;

        public CreateAndLoginNewUserMockSUGUserManagementSystem()
        {
            // Clears the credentials the base constructor just loaded, so the base
            // HandleOnValidationSuccessful finds null and does not log in a previous user
            // alongside this one.
            LoginData = null;
            this.rnd = new System.Random();
            var random = GetRandomAlphanumericString(6);
            this.email = "test" + random + "@testmail.example";
            this.username = "Test" + random;
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            // Added after the base subscription, so both handlers run on validation, the base one
            // doing nothing because LoginData is null.
            Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += HandleOnValidationSuccessful;
        }

        private void HandleOnValidationSuccessful()
        {
            this.Register(username, email, PW, "Test", "User", "5555555555", "01.01.1990", string.Empty, "de", "development", HandleOnRegisterResponse);
        }

        private void HandleOnRegisterResponse(RegisterResponse response)
        {
            var loginData = new SUGLoginData(email, PW);
            // Logs in whatever the registration outcome; on success HandleOnLoginComplete saves
            // these credentials, replacing the file the base loaded.
            this.Login(loginData);
        }

        private string GetRandomAlphanumericString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // Each character is picked independently from 36 letters and digits, so length 6 gives
            // a string such as K3X9QA, which is used in both the email and the user name.
            return new string(Enumerable.Repeat(chars, length)
                .Select(s => s[rnd.Next(s.Length)]).ToArray());
        }

    }

    public class SUGUserManagementSystem : ISystem
    {
        #region Events
        public event Action<LoginResponse> OnLoginResponse;
        #endregion

        /// <summary>
        /// Set in PostInitialize, so no request may be sent before that has run.
        /// </summary>
        private SUGDataProvider dataProvider;
        /// <summary>
        /// The last successful login; null means logged out, and a failed login leaves the previous
        /// value in place.
        /// </summary>
        private LoginResponse session;
        /// <summary>
        /// Credentials loaded from disk or taken from the last successful email login; null when
        /// none were loaded.
        /// </summary>
        private SUGLoginData loginData;

        private readonly SaveFileInfo fileInfo;

        private FriendManagerSystem friends;

        #region properties
        public FriendManagerSystem Friends {
            get {
                return this.friends;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return session != null;
            }
        }

        public int PlayerID
        {
            get
            {
                // -1 stands for no session.
                return session == null ? -1 : session.Id;
            }
        }

        public string SessionKey
        {
            get
            {
                return session == null ? string.Empty : session.SessionKey;
            }
        }

        public SUGLoginData LoginData
        {
            get
            {
                return loginData;
            }

            set
            {
                loginData = value;
            }
        }

        protected SaveFileInfo FileInfo
        {
            get
            {
                return fileInfo;
            }
        }
        #endregion

        public SUGUserManagementSystem()
        {
            this.fileInfo = new SaveFileInfo("LoginData", ".gbnga", "1.0.1", encrypted: false, append: false);
            // IOSystem must already be reachable through Main.GetSystem when this system is
            // constructed.
            this.loginData = Main.GetSystem<IOSystem>().LoadJSON<SUGLoginData>(this.fileInfo);
        }

        #region ISystem Impl
        public void Tick()
        {
        }

        public virtual void PostInitialize()
        {
            friends = Main.GetSystem<FriendManagerSystem>();
            Debug.Log("PostInitialize@SUGUSerManager");
            this.dataProvider = Main.GetSystem<SUGDataProvider>();
            Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += HandleOnValidationSuccessful;
        }

        public void Reset()
        {
        }
        #endregion

        public virtual void Login(SUGLoginData loginData, Action<LoginResponse> onLoginResponseReceived = null, Action<Exception> onException = null)
        {
            // The response first goes through HandleOnLoginComplete, which saves credentials and
            // the session, before the caller's callback runs.
            this.dataProvider.Request<LoginResponse>(new Login(loginData.Email, loginData.Password, null, null), 
                                                     (loginResponse) => { HandleOnLoginComplete(loginData, loginResponse, onLoginResponseReceived); }, 
                                                     onException);
        }

        public virtual void Login(string facebookId, string facebookToken, Action<LoginResponse> onLoginResponseReceived = null, Action<Exception> onException = null)
        {
            // Passes the stored credentials, not new ones, so a successful Facebook login
            // refreshes the saved user name when credentials exist and saves nothing otherwise.
            this.dataProvider.Request<LoginResponse>(new Login(null, null, facebookId, facebookToken),
                                                     (loginResponse) => { HandleOnFacebookLoginComplete(loginData, loginResponse, onLoginResponseReceived); },
                                                     onException);
        }

        public virtual void Register(string nickname, string email,
                            string password, string firstName, string lastName,
                            string phoneNumber, string dateOfBirth, string citiesInterested,
                            string language, string operatingSystem, Action<RegisterResponse> onRegistered, Action<Exception> onException = null)
        {
            this.dataProvider.Request<RegisterResponse>(new Register(nickname, email, password, firstName, lastName,
                                                                     phoneNumber, dateOfBirth, citiesInterested, language,
                                                                     operatingSystem), onRegistered, onException);
        }

        public virtual void ResetPassword(string email, string languageCode, Action<SimpleResponse> onResponse, Action<Exception> onException = null)
        {
            this.dataProvider.Request<SimpleResponse>(new ResetPassword(email, languageCode), 
                                                      onResponse, 
                                                      onException);
        }

        public virtual void FBRegister(string nickname, string email, string facebookId, string facebookToken, string firstName, string lastName, string phoneNumber, string dateOfBirth, string citiesInterested, string language, string operatingSystem, Action<RegisterResponse> onRegistered, Action<Exception> onException = null)
        {
            // Uses the Register constructor that takes the Facebook id and token in place of a
            // password.
            this.dataProvider.Request<RegisterResponse>(new Register(nickname, email, facebookId, facebookToken, firstName, lastName,
                                                                     phoneNumber, dateOfBirth, citiesInterested, language,
                                                                     operatingSystem), onRegistered, onException);
        }

        public virtual void IsFBRegistered(string facebookId, string email, Action<IsFBRegisteredResponse> onResponse, Action<Exception> onException = null)
        {
            this.dataProvider.Request<IsFBRegisteredResponse>(new IsFBRegistered(facebookId, email),
                                                              onResponse,
                                                              onException);
        }

        protected virtual void HandleOnFacebookLoginComplete(SUGLoginData loginData, LoginResponse response, Action<LoginResponse> onLoginResponseReceived)
        {
            // Session and callbacks are handled before the friend list is requested, which happens
            // whether or not the login succeeded.
            HandleOnLoginComplete(loginData, response, onLoginResponseReceived);

            FriendManagerSystem friendManager = Main.GetSystem<FriendManagerSystem>();
            friendManager.UpdateFriendDataFromServer(OnFacebookFriendsReceived);
        }

        private void OnFacebookFriendsReceived(GetFriendsResponse response)
        {

        }

        protected virtual void HandleOnLoginComplete(SUGLoginData loginData, LoginResponse response, Action<LoginResponse> onLoginResponseReceived)
        {
            // Credentials are written to disk only for a successful login that has them; Username
            // is taken from the response so the file carries the server's name.
            if (response.Response == Response.SUCCESS && loginData != null)
            {
                this.loginData = loginData;
                this.loginData.Username = response.Username;
                Main.GetSystem<IOSystem>().SaveJSON<SUGLoginData>(this.fileInfo, this.loginData);
            }

            Debug.Log("HandleOnLoginComplete@SUGUserManagementSystem: response=" + response.ToString());
            if (response.Response == Response.SUCCESS)
            {
                session = response;
            }

            // The per-call callback runs before the OnLoginResponse event listeners.
            if (onLoginResponseReceived != null)
            {
                onLoginResponseReceived (response);
            }

            if (OnLoginResponse != null)
            {
                OnLoginResponse (response);
            }
        }

        private void HandleOnValidationSuccessful()
        {
            // Runs after each validation success; with no saved credentials the user stays logged
            // out until a manual login.
            if(this.LoginData != null)
            {
                this.Login(this.LoginData);
            }
        }

        public bool IsPlayer(long playerId)
        {
            // Requires a session, so call it only when IsLoggedIn is true.
            return this.session.Id == playerId;
        }

    }
}
