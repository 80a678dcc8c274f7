/*
 * Builds and reads packets whose first CreatePacket number is 1. Each send method takes a packet
 * from NetworkManager.Instance, writes its arguments in order with fixed-width writers and sends
 * it. The recv method reads fields back in a fixed order. The order and width of every field make
 * up the packet layout, so changing a parameter's type or position changes what goes over the
 * wire.
 */
using System.Collections.Generic;
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_1
    {
        public static void Protocol_1_send(int param_1, int param_2, short param_3, int param_4, int param_5, int param_6)
        {
            NetworkManager mgr = NetworkManager.Instance;
            // The second number matches the number in the method name.
            NetPacket np = mgr.CreatePacket(1, 1);
            np.WriteInt(param_1);
            np.WriteInt(param_2);
            // A 16-bit value sits between 32-bit values; its width is part of the layout.
            np.WriteShort(param_3);
            np.WriteInt(param_4);
            np.WriteInt(param_5);
            np.WriteInt(param_6);
            mgr.SendPacket(np);
        }

        public static void Protocol_3_send(ushort param_1)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(1, 3);
            np.WriteUShort(param_1);
            mgr.SendPacket(np);
        }

        public static void Protocol_4_send(long param_1, int param_2, int param_3, short param_4, int param_5, int param_6, int param_7)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(1, 4);
            // This packet starts with a 64-bit value, unlike Protocol_1_send.
            np.WriteInt64(param_1);
            np.WriteInt(param_2);
            np.WriteInt(param_3);
            np.WriteShort(param_4);
            np.WriteInt(param_5);
            np.WriteInt(param_6);
            np.WriteInt(param_7);
            mgr.SendPacket(np);
        }

        public static void Protocol_5_send(byte param_1, ushort param_2, byte param_3, List<locationStruct> param_4)
        {
            NetworkManager mgr = NetworkManager.Instance;
            NetPacket np = mgr.CreatePacket(1, 5);
            np.WriteByte(param_1);
            np.WriteUShort(param_2);
            // param_3 is written as the entry count and drives the loop, so at most 255 entries
            // can be sent. param_4 must hold at least param_3 entries, and any extra entries are
            // not sent.
            np.WriteByte(param_3);
            for (int i = 0; i < param_3; ++i)
            {
                // Each entry writes its own fields into the packet.
                param_4[i].Write(np);
            }
            mgr.SendPacket(np);
        }

        /// <summary>
        /// Reads one 64-bit value followed by six 32-bit ints. This layout differs from the one
        /// Protocol_1_send writes under the same number.
        /// </summary>
        public static void Protocol_1_recv(NetPacket np, out long param_1, out int param_2, out int param_3, out int param_4, out int param_5, out int param_6, out int param_7)
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt();
            param_5 = np.ReadInt();
            param_6 = np.ReadInt();
            param_7 = np.ReadInt();
        }
    }
}
