/*
 * Send and read helpers for packets whose first CreatePacket number is 26. The send carries no
 * body. Each reader takes its fields in the order and width shown, and that order must match the
 * incoming packet.
 */
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_26
    {
        public static void Protocol_5_send()
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(26, 5);
            mgr.SendPacket(np);
        }

        /// <summary>
        /// Two unsigned 32-bit values, read in order.
        /// </summary>
        public static void Protocol_8_recv(NetPacket np, out uint param_1, out uint param_2)
        {
            param_1 = np.ReadUInt();
            param_2 = np.ReadUInt();
        }

        /// <summary>
        /// Layout: 64-bit, byte, 64-bit, 32-bit; reading out of order would misalign every later
        /// field.
        /// </summary>
        public static void Protocol_92_recv(NetPacket np, out long param_1, out byte param_2, out long param_3, out int param_4)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadByte();
            param_3 = np.ReadInt64();
            param_4 = np.ReadInt();
        }

        public static void Protocol_93_recv(NetPacket np, out long param_1, out byte param_2)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadByte();
        }
    }
}
