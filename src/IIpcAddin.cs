/*
 * Declares the contract for driving an external application over IPC: starting or adopting it,
 * establishing a connection, exchanging tagged string messages, and sending update, save, shutdown
 * and cancel commands.
 */
using System.Diagnostics;
using Melviren.IPCBase;
using System.Collections.Generic;

namespace Melviren.IPC.Addin
{
    public interface IIpcAddin
    {
        void RunExternalApplication(string iExtExec, IEnumerable<string> iArgs, string iPort, int iTimeOut);
        void SetExternalApplication(string iExtExec, string iPort, int iTimeOut);
        void SetExternalProcess(Process iExtProcess, string iPort, int iTimeout);
        void SetExternalListener(IIpcListenerInterop iListen, int iTimeout);
        void SetExternalConnection(IIpcConnectionInterop iConnect);
        void SendMessage(string iTag, string iMessage);
        void ReceiveMessage(out string oTag, out string oMessage, int iTimeOut);
        void UpdateProjectItem();
        void SaveRequired();
        /// <summary>
        /// Returns an int result once shutdown completes; the implementation returns the process
        /// exit code.
        /// </summary>
        int Shutdown();
        void Cancel();
    }
}
