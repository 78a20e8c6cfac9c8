using System;
using System.Net;
using System.Net.Sockets;
using Melviren.IPCBase;
using Xunit;

namespace Melviren.IPC.Addin.Tests
{
    public class IPCAddinTests
    {
        /// <summary>
        /// Bounds every read at 5000 ms and packs tag and message into a tuple so that one
        /// Assert.Equal checks both.
        /// </summary>
        private static (string, string) Receive(IPCAddin iAddin)
        {
            iAddin.ReceiveMessage(out string tag, out string message, 5000);
            return (tag, message);
        }

        [Fact]
        public void ListenerAndAdoptedConnectionCarryMessagesAndCommands()
        {
            ListenerImpl listen = new ListenerImpl();
            listen.SetIpcPort("50131");
            // The client connects before SetExternalListener is called, so this test depends on
            // SetIpcPort having already started the listener.
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, 50131);
            IPCAddin host = new IPCAddin();
            host.SetExternalListener(listen, 5000);
            IPCAddin app = new IPCAddin();
            app.SetExternalConnection(new ConnectionImpl(client));

            // The newline here and the empty message below arrive intact because BinaryWriter
            // length-prefixes each string.
            host.SendMessage("T1", "line one\nline two");
            Assert.Equal(("T1", "line one\nline two"), Receive(app));
            app.SendMessage("T2", "");
            Assert.Equal(("T2", ""), Receive(host));
            host.UpdateProjectItem();
            Assert.Equal(("CMD", "UpdateProjectItem"), Receive(app));
            Assert.Equal(0, app.Shutdown());
            Assert.Equal(("CMD", "Shutdown"), Receive(host));
            // Nothing more is sent, so the 100 ms poll in ReadStringTO gives up with a
            // TimeoutException.
            Assert.Throws<TimeoutException>(() => host.ReceiveMessage(out _, out _, 100));
        }

        [Fact]
        public void EveryCallWithoutConnectionThrows()
        {
            IPCAddin nobodyCame = new IPCAddin();
            nobodyCame.SetExternalProcess(null, "50132", -1);
            foreach (IPCAddin addin in new[] { new IPCAddin(), nobodyCame })
            {
                Assert.Throws<ApplicationException>(() => addin.SendMessage("T", "m"));
                Assert.Throws<ApplicationException>(() => addin.ReceiveMessage(out _, out _, 0));
                Assert.Throws<ApplicationException>(() => addin.UpdateProjectItem());
                Assert.Throws<ApplicationException>(() => addin.SaveRequired());
                Assert.Throws<ApplicationException>(() => addin.Shutdown());
                Assert.Throws<ApplicationException>(() => addin.Cancel());
            }
        }

        [Fact]
        public void RunExternalApplicationEchoesMessagesAndShutdownGivesItsExitCode()
        {
            IPCAddin addin = new IPCAddin();
            addin.RunExternalApplication("ExternalApp", new[] { "--port", "50133" }, "50133", 10000);
            addin.SendMessage("A", "first");
            Assert.Equal(("A", "first"), Receive(addin));
            addin.SendMessage("B", "second");
            Assert.Equal(("B", "second"), Receive(addin));
            addin.Cancel();
            Assert.Equal(2, addin.Shutdown());
        }

        [Fact]
        public void SetExternalApplicationPassesThePort()
        {
            IPCAddin addin = new IPCAddin();
            addin.SetExternalApplication("ExternalApp", "50134", 10000);
            addin.SaveRequired();
            Assert.Equal(0, addin.Shutdown());
        }
    }
}
