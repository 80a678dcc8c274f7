/*
 * Result codes for connect, receive and send failures, numbered from 1, and connection states from
 * NS_NONE up to NS_COMMU.
 */
namespace NetWorkUnit
{
    public enum NetRet
    {
        NS_RET_CONNECT_BEGIN_ERROR = 1,
        NS_RET_CONNECT_END_ERROR,
        NS_RET_RECV_END_ERROR,
        NS_RET_RECV_REMOTE_CLOSE,
        NS_RET_SEND_BEGIN_ERROR,
        NS_RET_SEND_END_ERROR,
    }

    public enum NetStatus
    {
        NS_NONE = 0,
        NS_CONNECT,
        NS_ENCRYREQ,
        NS_ENCRYACK,
        NS_COMMU,
    }
}
