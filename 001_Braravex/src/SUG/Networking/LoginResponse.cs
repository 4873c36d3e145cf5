/*
 * Immutable result of a login request: the response code, the player id, the session key, an error
 * text and the user name are set once by the constructor and only read afterwards.
 * SUGUserManagementSystem keeps a successful instance as its session and copies Username into the
 * saved credentials.
 */
namespace Braravex.SUG.Networking
{
    public class LoginResponse
    {
        private readonly Response response;

        private readonly int id;

        private readonly string sessionKey;

        private readonly string error;

        private readonly string name;

        public LoginResponse(Response r, int id, string session_key, string error, string name)
        {
            this.response = r;
            this.id = id;
            this.sessionKey = session_key;
            this.error = error;
            this.name = name;
        }

        public Response Response
        {
            get
            {
                return response;
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public string SessionKey
        {
            get
            {
                return sessionKey;
            }
        }

        public string Error
        {
            get
            {
                return error;
            }
        }

        public string Username
        {
            get
            {
                return name;
            }
        }

        public override string ToString()
        {
            // A non-empty session key is printed as "***", while a null or empty one is printed as
            // is; the user name is not part of the text.
            return string.Format("[LoginResponse: response={0}, id={1}, sessionKey={2}, error={3}]", response, id, string.IsNullOrEmpty(sessionKey) ? sessionKey : "***", error);
        }
    }
}
