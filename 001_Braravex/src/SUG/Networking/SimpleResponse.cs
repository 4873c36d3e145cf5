/*
 * Response carrying only a result code, built by Newtonsoft through the JsonConstructor from the
 * JSON key r; ToString shows the code both by name and by its integer value.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class SimpleResponse
    {
        private readonly Response response;

        [JsonConstructor]
        public SimpleResponse(Response r)
        {
            this.response = r;
        }

        public Response Response
        {
            get
            {
                return response;
            }
        }
        public override string ToString()
        {
            return string.Format("[RegisterResponse: response={0}(INT:{1})]", response, (int) response);
        }

    }
}
