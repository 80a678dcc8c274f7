/*
 * Send and read helpers for packets whose first CreatePacket number is 20. The send carries no
 * body, and the two readers take fields in fixed order.
 */
using System.Collections.Generic;
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_20
    {
        public static void Protocol_10_send()
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(20, 10);
            mgr.SendPacket(np);
        }

        /// <summary>
        /// The list is prefixed by a 16-bit count, so it can hold at most 65535 ints; a count of 0
        /// gives an empty list.
        /// </summary>
        public static void Protocol_10_recv(NetPacket np, out byte param_1, out List<int> param_2)
        {
            param_1 = np.ReadByte();
            int count = np.ReadUShort();
            param_2 = new List<int>(count);
            for (int i = 0; i < count; ++i)
            {
                param_2.Add(np.ReadInt());
            }
        }

        public static void Protocol_11_recv(NetPacket np, out int param_1, out sbyte param_2)
        {
            param_1 = np.ReadInt();
            // ReadChar supplies the signed byte that ends this packet.
            param_2 = np.ReadChar();
        }
    }
}
