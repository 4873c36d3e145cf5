/*
 * Builds a getFriends GET request typed to GetFriendsResponse, overriding DoAppendPID and
 * DoAppendPSK to return true.
 */
using BestHTTP.Forms;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;

namespace Braravex.SUG.Networking
{
    public class GetFriends : GetRequest<GetFriendsResponse>
    {
        /// <summary>
        /// Uses the base constructor that takes only a request name, so no query string of its own
        /// is passed.
        /// </summary>
        public GetFriends() : base("getFriends")
        {

        }

        public override bool DoAppendPID
        {
            get
            {
                return true;
            }
        }

        public override bool DoAppendPSK
        {
            get
            {
                return true;
            }
        }
    }
}
