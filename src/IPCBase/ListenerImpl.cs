using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Melviren.IPCBase
{
    /// <summary>
    /// Listens over TCP on the loopback address; the port string is the port number.
    /// </summary>
    public class ListenerImpl : IIpcListenerInterop
    {
        private string _port = null;
        private TcpListener _listener = null;

        /// <summary>
        /// Starts listening at once, so that an early connection waits in the queue.
        /// </summary>
        public void SetIpcPort(string iPort)
        {
            _port = iPort;
            _listener = new TcpListener(IPAddress.Loopback, int.Parse(iPort));
            _listener.Start();
        }

        public void GetIpcPort(out string oPort)
        {
            oPort = _port;
        }

        /// <summary>
        /// Hands out the connection that comes within iTimeOut ms, or null, and stops listening.
        /// </summary>
        public void WaitForConnection(uint iTimeOut, out IIpcConnectionInterop oConnect)
        {
            Task<TcpClient> accept = _listener.AcceptTcpClientAsync();
            oConnect = accept.Wait(TimeSpan.FromMilliseconds(iTimeOut)) ? new ConnectionImpl(accept.Result) : null;
            _listener.Stop();
        }
    }
}
