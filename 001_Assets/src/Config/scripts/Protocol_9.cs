/*
 * Sends messages 1 and 2 of protocol type 9 and unpacks the incoming message 2; strings go through
 * WriteString and ReadString, so their length handling is left to NetPacket.
 */
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_9
    {
        public static void Protocol_1_send(byte param_1, byte param_2, byte param_3, string param_4)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(9, 1);
            np.WriteByte(param_1);
            np.WriteByte(param_2);
            np.WriteByte(param_3);
            np.WriteString(param_4);
            mgr.SendPacket(np);
        }

        /// <summary>
        /// Values are written in argument order with no field tags here, so reordering the
        /// parameters changes what the receiver reads.
        /// </summary>
        public static void Protocol_2_send(uint param_1, string param_2, byte param_3, string param_4)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(9, 2);
            np.WriteUInt(param_1);
            np.WriteString(param_2);
            np.WriteByte(param_3);
            np.WriteString(param_4);
            mgr.SendPacket(np);
        }

        public static void Protocol_2_recv(NetPacket np, out byte param_1, out byte param_2, out string param_3)
        {
            param_1 = np.ReadByte();
            param_2 = np.ReadByte();
            param_3 = np.ReadString();
        }
    }
}
