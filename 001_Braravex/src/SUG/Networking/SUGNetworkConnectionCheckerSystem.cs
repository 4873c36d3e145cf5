/*
 * Checks connectivity in a chain of coroutines: PostInitialize starts the first, and each run
 * resolves a host name, pings the first address for at most TIMEOUT_SECONDS, stores the result,
 * raises OnNetworkStatusChanged, waits CHECK_INTERVAL_SECONDS and starts a fresh coroutine. While
 * disabled, a run only waits and restarts, so the chain never stops. The event is raised after
 * every enabled check, including when the value has not changed.
 */
using System;
using System.Collections;
using System.Net;
using UnityEngine;

namespace Braravex.SUG.Networking
{
    public class SUGNetworkConnectionCheckerSystem : ISystem
    {
        private const float CHECK_INTERVAL_SECONDS = 5f;
        private const float TIMEOUT_SECONDS = 4f;

        private bool isEnabled;
        /// <summary>
        /// Starts true, so InternetAvailable reports a connection until the first enabled check
        /// says otherwise.
        /// </summary>
        private bool isNetworkAvailable = true;

        public SUGNetworkConnectionCheckerSystem()
        {
        }

        public void PostInitialize()
        {
            SimpleConnectionTest();
        }

        public void Tick()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// The flag starts false, so no check runs until this is called with true.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            this.isEnabled = enabled;
        }


        public bool InternetAvailable {
            get {
                return this.isNetworkAvailable;
            }
        }

        /// <summary>
        /// This event is raised when the network status changes.
        /// Sends <code>true</code> if the network is available, and
        /// <code>false</code> otherwise.
        /// </summary>
        public event Action<bool> OnNetworkStatusChanged;

        private void SimpleConnectionTest()
        {
            SlaveMB.Self.StartCoroutine(SimpleConnectionTestCo());
        }

        #region Simple Check
        private IEnumerator SimpleConnectionTestCo()
        {
            if(!isEnabled)
            {
                yield return new WaitForSeconds(CHECK_INTERVAL_SECONDS);
                SimpleConnectionTest();
                yield break;
            }

            string ip = string.Empty;
            try
            {
                ip = GetHostByName("google.ch");
            }
            catch (System.Net.Sockets.SocketException)
            {
                // The name can't be resolved without a network: no ping, reported as unavailable.
                ip = null;
            }

            // With no address there is no ping, the wait loop is skipped and the result below is
            // false.
            Ping ping = ip == null ? null : new Ping(ip);
            var startTime = Time.time;
            while(ping != null && !ping.isDone && Time.time - startTime < TIMEOUT_SECONDS)
            {
                yield return null;
            }

            // Checked again because the flag can change during the wait; a result finished while
            // disabled is dropped.
            if(isEnabled)
            {
                // A ping that hit the timeout is not done and counts as no network.
                this.isNetworkAvailable = ping != null && ping.isDone;
                if (this.OnNetworkStatusChanged != null)
                {
                    this.OnNetworkStatusChanged(this.isNetworkAvailable);
                }
            }

            yield return new WaitForSeconds(CHECK_INTERVAL_SECONDS);
            SimpleConnectionTest();
        }

        private string GetHostByName(string hostName)
        {
            IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
            return hostEntry.AddressList[0].ToString();
        }
        #endregion
    }
}
