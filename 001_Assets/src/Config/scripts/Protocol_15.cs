/*
 * Send and read helpers for packets whose first CreatePacket number is 15. Fields go in and come
 * out in the order listed, with the widths shown.
 */
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_15
    {
        public static void Protocol_1_send(long param_1)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(15, 1);
            np.WriteInt64(param_1);
            mgr.SendPacket(np);
        }

        /// <summary>
        /// The layout is a byte followed by a 64-bit value, read in that order.
        /// </summary>
        public static void Protocol_1_recv(NetPacket np, out byte param_1, out long param_2)
        {
            param_1 = np.ReadByte();
            param_2 = np.ReadInt64();
        }

        public static void Protocol_3_recv(NetPacket np, out long param_1)
        {
            param_1 = np.ReadInt64();
        }

        public static void Protocol_4_recv(NetPacket np, out long param_1, out int param_2)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt();
        }
    }
}
