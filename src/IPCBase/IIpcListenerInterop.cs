namespace Melviren.IPCBase
{
    /// <summary>
    /// Listens on a port for the external application's one connection.
    /// </summary>
    public interface IIpcListenerInterop
    {
        void SetIpcPort(string iPort);
        void GetIpcPort(out string oPort);
        void WaitForConnection(uint iTimeOut, out IIpcConnectionInterop oConnect);
    }
}
