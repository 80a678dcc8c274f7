/*
 * Encodes and decodes the messages of protocol system 0. Each send method gets a packet for system
 * 0 and a fixed function ID from NetworkManager.Instance, writes its arguments in order and sends
 * it. Each recv method reads fields from an incoming packet in a fixed order into out parameters.
 * Read and write order is the wire layout, so it must match the other end field for field.
 * ProtocolList wraps a List so that the attribute-list decoders can refill one list in place
 * instead of building a new one per packet.
 */
using System.Collections.Generic;

using NetWorkUnit;



namespace Protocols
{
    /// <summary>
    /// Thin wrapper over List; the indexer throws for an index at or past the current count, just
    /// as List does.
    /// </summary>
    public class ProtocolList<T>
    {
        List<T> _list = new List<T>();
        /// <summary>
        /// Internal, so only code in this assembly can read the size; the recv decoders use it to
        /// decide between reparsing an entry and appending one.
        /// </summary>
        internal int GetCount()
        {
            return _list.Count;
        }
        public T this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                _list[index] = value;
            }
        }
        public void Add(T item)
        {
            _list.Add(item);
        }
        public void Clear()
        {
            _list.Clear();
        }
    }

    public static class Protocol_0
    {
        static int Ping = 0;

		/// <summary>
		/// Writes an 8-byte unsigned value, a byte, then a 4-byte int. CreatePacket goes through
		/// the manager's network service, so that service must already be set.
		/// </summary>
		public static void Protocol_6_send( ulong param_1 , byte param_2 , int param_3 )
		{
            NetworkManager mgr = NetworkManager.Instance;
			NetPacket np = mgr.CreatePacket(0,6);
			np.WriteUInt64( param_1 );
			np.WriteByte( param_2 );
			np.WriteInt( param_3 );
			mgr.SendPacket(np);
		}

		public static void Protocol_7_send( uint param_1 )
		{
            NetworkManager mgr = NetworkManager.Instance;
			NetPacket np = mgr.CreatePacket(0,7);
			np.WriteUInt( param_1 );
			mgr.SendPacket(np);
		}

		public static void Protocol_27_send( int param_1 )
		{
            NetworkManager mgr = NetworkManager.Instance;
			NetPacket np = mgr.CreatePacket(0,27);
			np.WriteInt( param_1 );
			mgr.SendPacket(np);
		}

        /// <summary>
        /// Function 27 uses one ID in both directions, but the layouts differ: the request carries
        /// one int and the reply six fields.
        /// </summary>
        public static void Protocol_27_recv( NetPacket np,out long param_1,out ushort param_2,out int param_3,out int param_4,out ushort param_5,out byte param_6 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadUShort();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt();
            param_5 = np.ReadUShort();
            param_6 = np.ReadByte();
        }

        public static void Protocol_1_recv( NetPacket np,out int param_1,out int param_2,out int param_3,out int param_4 )
        {
            param_1 = np.ReadInt();
            param_2 = np.ReadInt();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt();
        }

        /// <summary>
        /// param_1 is the entry count, 0 to 255. The list from Protocol_Init.List_attributeStruct
        /// is refilled in place: indices below its current size are reparsed and the rest are
        /// appended. Example: the list holds 5 entries and the packet says 3, so entries 0 to 2 are
        /// overwritten and 3 to 4 keep their old values. If the packet says 7, 5 are reparsed and 2
        /// appended. Iterate up to param_1, not GetCount.
        /// </summary>
        public static void Protocol_7_recv( NetPacket np,out byte param_1,out ProtocolList<attributeStruct> param_2 )
        {
            param_1 = np.ReadByte();
            param_2 = Protocol_Init.List_attributeStruct;
            int count = param_2.GetCount();
            for (int i = 0; i < param_1;++i )
            {
                if (i < count )
                {
                    param_2[i].Parse(np);
                }
                else
                {
                    param_2.Add(attributeStruct.Create(np));
                }
            }
        }

        public static void Protocol_8_recv( NetPacket np,out long param_1,out int param_2,out int param_3 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt();
            param_3 = np.ReadInt();
        }

        public static void Protocol_40_recv( NetPacket np,out long param_1,out string param_2 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadString();
        }

        public static void Protocol_9_recv( NetPacket np,out long param_1,out int param_2,out int param_3,out int param_4,out int param_5 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt();
            param_3 = np.ReadInt();
            param_4 = np.ReadInt();
            param_5 = np.ReadInt();
        }


        public static void Protocol_15_recv( NetPacket np,out long param_1,out int param_2 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt();
        }

        public static void Protocol_49_recv( NetPacket np,out uint param_1 )
        {
            param_1 = np.ReadUInt();
        }

        public static void Protocol_35_recv( NetPacket np,out long param_1,out long param_2,out int param_3 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadInt64();
            param_3 = np.ReadInt();
        }

        public static void Protocol_25_recv( NetPacket np,out long param_1,out ushort param_2 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadUShort();
        }

        public static void Protocol_5_recv( NetPacket np,out long param_1 )
        {
            param_1 = np.ReadInt64();
        }

        /// <summary>
        /// Same in-place refill as Protocol_7_recv, after a leading 8-byte value; param_2 is the
        /// number of valid entries.
        /// </summary>
        public static void Protocol_6_recv( NetPacket np,out long param_1,out byte param_2,out ProtocolList<attributeStruct> param_3 )
        {
            param_1 = np.ReadInt64();
            param_2 = np.ReadByte();
            param_3 = Protocol_Init.List_attributeStruct;
            int count = param_3.GetCount();
            for (int i = 0; i < param_2;++i )
            {
                if (i < count )
                {
                    param_3[i].Parse(np);
                }
                else
                {
                    param_3.Add(attributeStruct.Create(np));
                }
            }
        }

		/// <summary>
		/// Sends function 14 with nothing written after CreatePacket.
		/// </summary>
		public static void Protocol_14_send(  )
		{
            NetworkManager mgr = NetworkManager.Instance;
			NetPacket np = mgr.CreatePacket(0,14);
			mgr.SendPacket(np);
		}
    }
}
