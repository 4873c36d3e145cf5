/*
 * Immutable result of a registration request, holding the response code and an id set once by the
 * constructor; ToString prints both for logging. The shown callers move on to login without
 * reading either field.
 */
namespace Braravex.SUG.Networking
{
    public class RegisterResponse
    {
        private readonly Response response;

        private readonly int id;

        public RegisterResponse(Response r, int id)
        {
            this.response = r;
            this.id = id;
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


        public override string ToString()
        {
            return string.Format("[RegisterResponse: response={0}, id={1}]", response, id);
        }

    }
}
