/*
 * Holds a user name that Newtonsoft passes to the JsonConstructor from the JSON key n; it is
 * read-only afterwards.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class UserResponse
    {
        private string name;

        [JsonConstructor]
        public UserResponse(string n)
        {
            this.name = n;
        }

        public string Name {
            get {
                return name;
            }
        }
    }
}
