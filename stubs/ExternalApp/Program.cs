// Stand-in for the external application that the add-in drives: echoes messages, exits on Shutdown.
using System;
using System.Net.Sockets;
using System.Threading;
using Melviren.IPCBase;

TcpClient client = null;
for (int i = 0; client == null; i++)
{
    try
    {
        client = new TcpClient("localhost", int.Parse(args[^1]));
    }
    catch (SocketException) when (i < 50)
    {
        Thread.Sleep(100);
    }
}
ConnectionImpl connection = new ConnectionImpl(client);
int sent = 0;
while (true)
{
    connection.ReadStringTO(out string tag, out string message, -1);
    Console.WriteLine(tag + ": " + message);
    if (tag != "CMD")
    {
        connection.SendString(tag, message);
        sent++;
    }
    else if (message == "Shutdown")
    {
        return sent;
    }
}
