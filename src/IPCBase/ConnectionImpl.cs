using System;
using System.IO;
using System.Net.Sockets;

namespace Melviren.IPCBase
{
    /// <summary>
    /// Tagged messages over a connected TcpClient: the tag, then the message, each length-prefixed.
    /// </summary>
    public class ConnectionImpl : IIpcConnectionInterop
    {
        private TcpClient _client;
        private BinaryReader _reader;
        private BinaryWriter _writer;

        public ConnectionImpl(TcpClient iClient)
        {
            _client = iClient;
            _reader = new BinaryReader(iClient.GetStream());
            _writer = new BinaryWriter(iClient.GetStream());
        }

        public void SendString(string iTag, string iMessage)
        {
            _writer.Write(iTag);
            _writer.Write(iMessage);
            _writer.Flush();
        }

        /// <summary>
        /// Waits at most iTimeOut ms (-1: for ever) for a message to begin, then reads it whole.
        /// </summary>
        public void ReadStringTO(out string oTag, out string oMessage, int iTimeOut)
        {
            if (!_client.Client.Poll(TimeSpan.FromMilliseconds(iTimeOut), SelectMode.SelectRead))
                throw new TimeoutException();
            oTag = _reader.ReadString();
            oMessage = _reader.ReadString();
        }
    }
}
