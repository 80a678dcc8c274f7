/*
 * Gives the disconnected socket state a short constant name for callers.
 */
namespace NetWorkUnit
{
    public static class NetState
    {
        public const NetworkManagerBase.eSocketHelperState CSSTATE_DISCONNECTED = NetworkManagerBase.eSocketHelperState.eDisconnected;
    }
}
