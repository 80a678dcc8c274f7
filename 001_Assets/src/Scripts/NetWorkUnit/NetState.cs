namespace NetWorkUnit
{
    // The client socket's states under their protocol names.
    public static class NetState
    {
        public const NetworkManagerBase.eSocketHelperState CSSTATE_DISCONNECTED = NetworkManagerBase.eSocketHelperState.eDisconnected;
    }
}
