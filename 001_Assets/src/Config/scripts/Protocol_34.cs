using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_34
    {
        public const int TYPE = 34;
        public const int pro_recv_15 = 15;

        public static void Protocol_15_recv(NetPacket np, out byte param_1, out ushort param_2, out int param_3, out long param_4)
        {
            param_1 = np.ReadByte();
            param_2 = np.ReadUShort();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt64();
        }
    }
}
