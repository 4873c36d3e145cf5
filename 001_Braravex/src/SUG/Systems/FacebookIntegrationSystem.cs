/*
 * Wraps Facebook SDK login. PostInitialize starts FB.Init, and LoginWithReadPermissions throws
 * until the init callback has set isInitialized. A successful login stores the access token and
 * requests the first name, last name and email from the Graph API. The profile callback stores
 * these fields, raises OnFacebookDataReceived, then runs the stored success callback. A cancelled
 * or failed login calls onLoginFailed instead, and no profile is fetched.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Braravex.SUG.Systems
{
	internal class FacebookIntegrationSystem : ISystem
	{
		public event Action<AccessToken, string, string, string> OnFacebookDataReceived;

        /// <summary>
        /// Kept in a field because it runs later from the profile callback; a second login call
        /// replaces it.
        /// </summary>
        private Action onLoginSuccessful;
        private bool isInitialized;

        private AccessToken accessToken;
        public AccessToken AccessToken {
            get {
                return this.accessToken;
            }
        }
        private string firstName;
        public string FirstName {
            get {
                return this.firstName;
            }
        }
        private string lastName;
        public string LastName {
            get {
                return this.lastName;
            }
        }
        private string email;
        public string Email {
            get {
                return this.email;
            }
        }

        public void PostInitialize()
        {
            FB.Init(this.OnInitialized);
        }

        private void OnInitialized()
        {
            this.isInitialized = true;
        }

        /// <summary>
        /// Only clears the flag, so login throws until PostInitialize has run again and its
        /// callback has fired.
        /// </summary>
        public void Reset()
        {
            this.isInitialized = false;
        }

        public void Tick()
        {
        }

        public void LoginWithReadPermissions(IEnumerable<string> permissions = null, Action onLoginSuccessful = null, Action<string> onLoginFailed = null)
        {
            this.onLoginSuccessful = onLoginSuccessful;
            if (this.isInitialized)
            {
                FB.LogInWithReadPermissions(permissions, result =>
                    {
                        // On cancellation onLoginFailed still receives result.Error, which need
                        // not hold a message.
                        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
                        {
                            if (onLoginFailed != null)
                            {
                                onLoginFailed(result.Error);
                            }
                        }
                        else
                        {
                            this.accessToken = result.AccessToken;
                            this.FetchFBProfile();
                        }
                    });
            }
            else
            {
                throw new Exception("Facebook is not initialized yet");
            }
        }
        private void FetchFBProfile()
        {
            FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, this.FetchProfileCallback);
        }
        private void FetchProfileCallback(IGraphResult result)
        {
            IDictionary<string, object> dict = result.ResultDictionary;
            this.firstName = dict.GetValueOrDefault<string>("first_name");
            this.lastName = dict.GetValueOrDefault<string>("last_name");
            this.email = dict.GetValueOrDefault<string>("email");

            if (this.OnFacebookDataReceived != null)
            {
                this.OnFacebookDataReceived(this.accessToken, this.firstName, this.lastName, this.email);
            }
            // Runs only after the profile fields are stored, so they are available inside the
            // success callback.
            if (this.onLoginSuccessful != null)
            {
                this.onLoginSuccessful();
            }
        }
	}
}
