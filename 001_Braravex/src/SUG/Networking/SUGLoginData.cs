/*
 * Email and password credentials, saved and loaded as JSON by SUGUserManagementSystem. The private
 * fields carry JsonProperty and the public properties JsonIgnore, so each value is written once
 * under the field name.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class SUGLoginData
    {
        [JsonProperty]
        private readonly string email;


        /// <summary>
        /// Not readonly because it is filled in after a successful login, from the name the server
        /// returns.
        /// </summary>
        [JsonProperty]
        private string username;

        [JsonProperty]
        private readonly string password;

        public SUGLoginData(string email, string password)
        {
            this.email = email;
            this.password = password;
        }

        [JsonIgnore]
        public string Email
        {
            get
            {
                return email;
            }
        }

        [JsonIgnore]
        public string Password
        {
            get
            {
                return password;
            }
        }

        [JsonIgnore]
        public string Username
        {
            get {
                return username;
            }

            set {
                username = value;
            }
        }
    }
}
