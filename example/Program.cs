// Plays the host program that loads the add-in: starts the external application and drives it.
using System;
using System.Linq;
using Melviren.IPC.Addin;

IPCAddin addin = new IPCAddin();
addin.SetExternalApplication(args[0], args[1], 10000);
foreach (string message in args.Skip(2))
{
    addin.SendMessage("MSG", message);
    addin.ReceiveMessage(out string tag, out string reply, 10000);
    Console.WriteLine("Reply " + tag + ": " + reply);
}
addin.UpdateProjectItem();
addin.SaveRequired();
Console.WriteLine("Exit code: " + addin.Shutdown());
