/*
 * Builds and sends message 16 of protocol type 34, carrying two 64-bit values and an unsigned int,
 * and unpacks the incoming message 15 of the same type into four out values.
 */
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_34
    {
        public const int TYPE = 34;
        public const int pro_recv_15 = 15;

        public static void Protocol_16_send(long param_1, long param_2, uint param_3)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(34, 16);
            np.WriteInt64(param_1);
            np.WriteInt64(param_2);
            np.WriteUInt(param_3);
            mgr.SendPacket(np);
        }

        /// <summary>
        /// The reads take no offsets, so their order must match the field order of the incoming
        /// message.
        /// </summary>
        public static void Protocol_15_recv(NetPacket np, out byte param_1, out ushort param_2, out int param_3, out long param_4)
        {
            param_1 = np.ReadByte();
            param_2 = np.ReadUShort();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt64();
        }
    }
}
