/*
 * Unpacks four incoming messages made of 64-bit values, a byte, or otherPlayerbufferStruct
 * records; each record is parsed by otherPlayerbufferStruct.Create from the same packet, between
 * the neighbouring reads.
 */
using System.Collections.Generic;
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_4
    {
        public static void Protocol_1_recv(NetPacket np, out long param_1, out otherPlayerbufferStruct param_2)
        {
            param_1 = np.ReadInt64();
            param_2 = otherPlayerbufferStruct.Create(np);
        }

        public static void Protocol_2_recv(NetPacket np, out long param_1, out long param_2)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt64();
        }

        public static void Protocol_3_recv(NetPacket np, out long param_1, out byte param_2)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadByte();
        }

        /// <summary>
        /// The leading byte is the record count, so a message holds 0 to 255 records; a count of 0
        /// gives an empty list, and the list is sized to the count up front.
        /// </summary>
        public static void Protocol_4_recv(NetPacket np, out byte param_1, out List<otherPlayerbufferStruct> param_2)
        {
            param_1 = np.ReadByte();
            param_2 = new List<otherPlayerbufferStruct>(param_1);
            for (int i = 0; i < param_1; ++i)
            {
                param_2.Add(otherPlayerbufferStruct.Create(np));
            }
        }
    }
}
