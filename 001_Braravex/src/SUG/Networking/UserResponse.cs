using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class UserResponse
    {
        private string n;

        [JsonConstructor]
        public UserResponse(string n)
        {
            this.n = n;
        }

        public string Name {
            get {
                return n;
            }
        }
    }
}
