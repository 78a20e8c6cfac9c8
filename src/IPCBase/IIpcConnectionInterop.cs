namespace Melviren.IPCBase
{
    /// <summary>
    /// Sends and reads tagged string messages.
    /// </summary>
    public interface IIpcConnectionInterop
    {
        void SendString(string iTag, string iMessage);
        void ReadStringTO(out string oTag, out string oMessage, int iTimeOut);
    }
}
