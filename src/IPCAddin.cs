/*
 * Connects a host to an external process over IPC and drives it with string commands. One of the
 * Set or Run methods must store a connection first, or every messaging call throws
 * ApplicationException. Commands go out with the tag CMD, and Shutdown then blocks until the
 * process exits.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using Melviren.IPCBase;
using Melmedex.Utilities;

namespace Melviren.IPC.Addin
{
    public class IPCAddin : IIpcAddin
    {
        private Process _process = null;
        private IIpcConnectionInterop _connection = null;
        public Process ExtProcess { get { return _process; } }
        public IIpcConnectionInterop ExtConnection { get { return _connection; } }
        #region Interop API Implementation

        /// <summary>
        /// Returns 0 when no process was recorded, as after only SetExternalListener or
        /// SetExternalConnection; otherwise it blocks with no time limit until the process exits
        /// and returns its exit code.
        /// </summary>
        private int WaitForShutdown()
        {
            if (_process == null)
                return 0;
            _process.WaitForExit();
            return _process.ExitCode;
        }

        public void RunExternalApplication(string iExtExec, IEnumerable<string> iArgs, string iPort, int iTimeOut)
        {
            Process process = new RunAppOnPath().RunOnAlbionPath(iExtExec, iArgs);
            SetExternalProcess(process, iPort, iTimeOut);
        }

        public void SetExternalApplication(string iExtExec, string iPort, int iTimeOut)
        {
            Process process = new RunAppOnPath().RunOnAlbionPath(iExtExec, iPort);
            SetExternalProcess(process, iPort, iTimeOut);
        }

        public void SetExternalProcess(Process iExtProcess, string iPort, int iTimeOut)
        {
            _process = iExtProcess;
            ListenerImpl listen = new ListenerImpl();
            listen.SetIpcPort(iPort);
            // Negative timeouts are clamped to 0 before the unsigned cast, so -5 becomes 0 rather
            // than wrapping to a huge uint value.
            uint timeOut = (uint)((iTimeOut >= 0) ? iTimeOut : 0);
            listen.WaitForConnection(timeOut, out _connection);
        }

        public void SetExternalListener(IIpcListenerInterop iListen, int iTimeOut)
        {
            string port;
            iListen.GetIpcPort(out port);
            uint timeOut = (uint)((iTimeOut >= 0) ? iTimeOut : 0);
            // Only the connection is stored here; _process keeps whatever value it had, so
            // Shutdown waits on an earlier process if one was set, or else returns 0.
            iListen.WaitForConnection(timeOut, out _connection);
        }

        public void SetExternalConnection(IIpcConnectionInterop iConnect)
        {
            _connection = iConnect;
        }

        public void SendMessage(string iTag, string iMessage)
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.SendString(iTag, iMessage);
        }

        public void ReceiveMessage(out string oTag, out string oMessage, int iTimeOut)
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.ReadStringTO(out oTag, out oMessage, iTimeOut);
        }

        public void UpdateProjectItem()
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.SendString("CMD", "UpdateProjectItem");
        }

        public void SaveRequired()
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.SendString("CMD", "Save");
        }

        public int Shutdown()
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.SendString("CMD", "Shutdown");
            // The command is sent first and the exit awaited afterwards, so a process that never
            // exits keeps this call blocked.
            return WaitForShutdown();
        }

        public void Cancel()
        {
            if (_connection == null)
                throw new ApplicationException("No Connection exists!");
            _connection.SendString("CMD", "Cancel");
        }
        #endregion
    }
}
