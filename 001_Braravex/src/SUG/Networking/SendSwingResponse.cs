/*
 * Swing result read by Newtonsoft through the JsonConstructor, which matches the JSON keys r and
 * data to the parameters by name.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class SendSwingResponse
    {
        private readonly Response response;

        private readonly Data data;

        [JsonConstructor]
        public SendSwingResponse(Response r, Data data)
        {
            this.response = r;
            this.data = data;
        }

        public Response Response
        {
            get
            {
                return response;
            }
        }

        /// <summary>
        /// Reads through data, so the response must include a data object.
        /// </summary>
        public SwingResult SwingResult
        {
            get
            {
                return data.swing_result;
            }
        }

        public override string ToString()
        {
            return string.Format("[SendSwingResponse: response={0}, data={1}]", response, data);
        }

        /// <summary>
        /// A settable nested object with a parameterless constructor, filled by property name.
        /// </summary>
        public class Data
        {
            public Data()
            {
            }

            public SwingResult swing_result { get; set; }

            public string response_name { get; set; }
        }
    }
}
