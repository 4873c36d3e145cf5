/*
 * Abstract base for the system that sends SUG network requests and hands back either the decoded
 * response or its text. Of its ISystem members, only PostInitialize is virtual.
 */
using Braravex.Engine.Networking;
using System;

namespace Braravex.SUG
{
    public abstract class SUGDataProvider : ISystem
    {
        /// <summary>
        /// Callers that use this type may omit onException, which then defaults to null;
        /// FriendManagerSystem does this.
        /// </summary>
        public abstract void Request<TResponse>(Request<TResponse> request, Action<TResponse> onComplete, Action<Exception> onException = null);
        public abstract void RequestAsText<TResponse>(Request<TResponse> request, Action<string> onComplete, Action<Exception> onException = null);

        public void Tick()
        {
        }

        public virtual void PostInitialize()
        {
        }

        public void Reset()
        {
        }
    }
}
