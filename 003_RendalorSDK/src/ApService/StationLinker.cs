/*
 * Holds the callbacks that join one station connection to its client. Recv and CloseClient point
 * into the client, Send and CloseServer into the transport. A close from either side runs once,
 * clears all four and notifies the other side.
 */
using System;

namespace Rendalor.SDK.ApService
{
    internal class StationLinker
    {
        private bool _alive = true;

        /// <summary>
        /// CloseClient is cleared before CloseServer is called. A transport that reacts with
        /// CloseByServer then finds _alive false and returns without calling back into the client.
        /// </summary>
        internal void CloseByClient()
        {
            lock (this)
            {
                if (_alive)
                {
                    _alive = false;
                }
                else
                {
                    return;
                }
            }
            Recv = null;
            CloseClient = null;
            Send = null;
            if (CloseServer != null)
            {
                CloseServer();
            }
            CloseServer = null;
        }

        /// <summary>
        /// Mirror of CloseByClient, ending with CloseClient(this) so the client can move to
        /// Offline.
        /// </summary>
        internal void CloseByServer()
        {
            lock (this)
            {
                if (_alive)
                {
                    _alive = false;
                }
                else
                {
                    return;
                }
            }
            Send = null;
            CloseServer = null;
            Recv = null;
            if (CloseClient != null)
            {
                CloseClient(this);
            }
            CloseClient = null;
        }

        public Action<StationLinker> CloseClient { get; set; }
        public Action CloseServer { get; set; }
        public string Descriptor { get; set; }
        public Action<StationLinker, string> Recv { get; set; }
        public Action<string> Send { get; set; }
    }
}
