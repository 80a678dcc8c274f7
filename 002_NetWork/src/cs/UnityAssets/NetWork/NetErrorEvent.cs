/*
 * Carries one network failure: which step failed as a NetRet, the socket error code, and a
 * message.
 */
namespace NetWorkUnit
{
    using System.Net.Sockets;

    public class NetErrorEvent
    {
        public NetRet m_errorType;
        public SocketError m_errorCode;
        public string m_errorMsg;

        public NetErrorEvent(NetRet type, SocketError code, string msg)
        {
            m_errorType = type;
            m_errorCode = code;
            m_errorMsg = msg;
        }
    }
}
