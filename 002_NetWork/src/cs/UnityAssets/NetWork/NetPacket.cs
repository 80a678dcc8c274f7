/*
 * Builds and parses one network message in a growable byte buffer whose first 12 bytes are a
 * header. To send, a caller gets a packet reset with a system id, message id and series, appends
 * fields with the Write methods, then calls Packet to fill the header and, if an encoder is given,
 * encode the body. On receipt, UnPacket copies a framed message in, and the Read methods walk the
 * body in the order it was written. Once a read would pass the end, that read and every later one
 * return zero or empty. The buffer, the write length and the read position are shared state that
 * Reset rewinds.
 */
namespace NetWorkUnit
{
    using System;
    using System.Net.Sockets;
    using System.Text;

    public class NetPacket
    {
        /// <summary>
        /// Written as the first two header bytes, low byte first, so the bytes read 0xEE then 0xCC.
        /// </summary>
        public const ushort TAG_VALUE = 0xCCEE;
        public const int HEADER_SIZE = 12;
        private const int cInitSize = 256;

        /// <summary>
        /// Grows by doubling in Reserve and is never shrunk, so a pooled packet keeps its largest
        /// size.
        /// </summary>
        private byte[] _mData = new byte[cInitSize];
        /// <summary>
        /// Total bytes used, header included; it is also where the next written field goes.
        /// </summary>
        private int _mLength = HEADER_SIZE;
        /// <summary>
        /// The next body byte to read; it starts just past the header.
        /// </summary>
        private int _mReadPos = HEADER_SIZE;

        public byte SysId { get; private set; }
        public byte MsgId { get; private set; }
        public int Series { get; private set; }
        public int ChannelIndex { get; set; }
        public Socket socket;
        internal bool InPool;

        /// <summary>
        /// This and ByteLength both give the whole message, header included.
        /// </summary>
        public int PackageLength
        {
            get { return _mLength; }
        }

        public int ByteLength
        {
            get { return _mLength; }
        }

        public int BodyLength
        {
            get { return _mLength - HEADER_SIZE; }
        }

        public byte[] GetData()
        {
            return _mData;
        }

        /// <summary>
        /// Rewinds both positions to the body start but leaves the old bytes in the buffer; new
        /// fields overwrite them.
        /// </summary>
        public void Reset(byte sysId, byte msgId, int series)
        {
            SysId = sysId;
            MsgId = msgId;
            Series = series;
            ChannelIndex = 0;
            socket = null;
            _mLength = HEADER_SIZE;
            _mReadPos = HEADER_SIZE;
        }

        // Raw bytes to send as they are (no header of ours).
        public void SetBuffer(byte[] buff, int offset, int size)
        {
            // Reset first drops the length to the header size, so Reserve carries over only 12
            // stale bytes, not the old message.
            Reset(0, 0, 0);
            Reserve(size);
            Array.Copy(buff, offset, _mData, 0, size);
            // The read position stays at 12, so Read methods on this packet start after the first
            // 12 raw bytes.
            _mLength = size;
        }

        public void Packet(Encrypt encoder)
        {
            int bodyLen = BodyLength;
            // A longer body is only logged. The cast in the length field keeps the value modulo
            // 65536, so a 70000-byte body is announced as 4464.
            if (bodyLen > ushort.MaxValue)
            {
                UnityEngine.Debug.LogErrorFormat("NetPacket {0} {1} body of {2} bytes is too long", SysId, MsgId, bodyLen);
            }
            // Header layout: bytes 0-1 hold the tag, 2-3 the CRC16 and 4-5 the body length, each
            // little-endian. Byte 6 holds the system id, 7 the message id, and 8-11 the series in
            // BitConverter's machine byte order.
            PutUShort(0, TAG_VALUE);
            // The CRC is taken over the plain body before the encoder runs, so a receiver has to
            // decode before CheckCRC can match.
            PutUShort(2, (ushort)Utils.CRC16CalcRange(_mData, HEADER_SIZE, bodyLen));
            PutUShort(4, (ushort)bodyLen);
            _mData[6] = SysId;
            _mData[7] = MsgId;
            Array.Copy(BitConverter.GetBytes(Series), 0, _mData, 8, 4);
            if (encoder != null)
            {
                encoder.Encode(_mData, HEADER_SIZE, bodyLen);
            }
        }

        public void UnPacket(byte[] buff, int start, int packLen, int bodyLen)
        {
            // The ids and series come from the incoming header at start; Reset also moves the read
            // position to the body.
            Reset(buff[start + 6], buff[start + 7], BitConverter.ToInt32(buff, start + 8));
            Reserve(packLen);
            Array.Copy(buff, start, _mData, 0, packLen);
            // The length counts only the header plus bodyLen, even though packLen bytes were
            // copied.
            _mLength = HEADER_SIZE + bodyLen;
        }

        // True when the CRC in the header matches the (decoded) body.
        public bool CheckCRC()
        {
            uint crc = Utils.CRC16CalcRange(_mData, HEADER_SIZE, BodyLength);
            return (ushort)crc == BitConverter.ToUInt16(_mData, 2);
        }

        private void Reserve(int size)
        {
            if (size <= _mData.Length)
            {
                return;
            }
            // Doubles from the current capacity until the size fits: with 256 bytes and a need of
            // 600, it goes to 512 and then 1024.
            int newSize = _mData.Length;
            while (newSize < size)
            {
                newSize <<= 1;
            }
            var newData = new byte[newSize];
            // Only the used bytes are carried over to the new array.
            Array.Copy(_mData, newData, _mLength);
            _mData = newData;
        }

        private void PutUShort(int pos, ushort v)
        {
            _mData[pos] = (byte)v;
            _mData[pos + 1] = (byte)(v >> 8);
        }

        private void WriteRaw(byte[] bytes, int count)
        {
            Reserve(_mLength + count);
            Array.Copy(bytes, 0, _mData, _mLength, count);
            _mLength += count;
        }

        public void WriteBool(bool v)
        {
            WriteByte(v ? (byte)1 : (byte)0);
        }

        public void WriteSByte(sbyte v)
        {
            WriteByte((byte)v);
        }

        public void WriteByte(byte v)
        {
            Reserve(_mLength + 1);
            _mData[_mLength++] = v;
        }

        public void WriteShort(short v)
        {
            // BitConverter writes in the machine's byte order, unlike the header fields, which
            // PutUShort writes low byte first.
            WriteRaw(BitConverter.GetBytes(v), 2);
        }

        public void WriteUShort(ushort v)
        {
            WriteRaw(BitConverter.GetBytes(v), 2);
        }

        public void WriteInt(int v)
        {
            WriteRaw(BitConverter.GetBytes(v), 4);
        }

        public void WriteUInt(uint v)
        {
            WriteRaw(BitConverter.GetBytes(v), 4);
        }

        public void WriteInt64(long v)
        {
            WriteRaw(BitConverter.GetBytes(v), 8);
        }

        public void WriteUInt64(ulong v)
        {
            WriteRaw(BitConverter.GetBytes(v), 8);
        }

        public void WriteFloat(float v)
        {
            WriteRaw(BitConverter.GetBytes(v), 4);
        }

        public void WriteString(string v)
        {
            // Null is written as an empty string. The prefix is the UTF-8 byte count, not the
            // character count: "hé" writes 3 and then three bytes. A count over 65535 is truncated
            // in the prefix while all the bytes are still written.
            byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
            WriteUShort((ushort)bytes.Length);
            WriteRaw(bytes, bytes.Length);
        }

        // Moves the read position past size bytes; false (and nothing read) past the body's end.
        private bool Take(int size, out int pos)
        {
            pos = _mReadPos;
            if (_mReadPos + size > _mLength)
            {
                UnityEngine.Debug.LogErrorFormat("NetPacket {0} {1} read of {2} bytes past the end ({3}/{4})",
                    SysId, MsgId, size, _mReadPos - HEADER_SIZE, BodyLength);
                // On overrun the read position jumps to the end, so every later read of this
                // packet also fails and returns its default.
                _mReadPos = _mLength;
                return false;
            }
            _mReadPos += size;
            return true;
        }

        public bool ReadBool()
        {
            return ReadByte() != 0;
        }

        public sbyte ReadChar()
        {
            return (sbyte)ReadByte();
        }

        public byte ReadByte()
        {
            int pos;
            return Take(1, out pos) ? _mData[pos] : (byte)0;
        }

        public short ReadShort()
        {
            int pos;
            return Take(2, out pos) ? BitConverter.ToInt16(_mData, pos) : (short)0;
        }

        public ushort ReadUShort()
        {
            int pos;
            return Take(2, out pos) ? BitConverter.ToUInt16(_mData, pos) : (ushort)0;
        }

        public int ReadInt()
        {
            int pos;
            return Take(4, out pos) ? BitConverter.ToInt32(_mData, pos) : 0;
        }

        public uint ReadUInt()
        {
            int pos;
            return Take(4, out pos) ? BitConverter.ToUInt32(_mData, pos) : 0u;
        }

        public long ReadInt64()
        {
            int pos;
            return Take(8, out pos) ? BitConverter.ToInt64(_mData, pos) : 0L;
        }

        public ulong ReadUInt64()
        {
            int pos;
            return Take(8, out pos) ? BitConverter.ToUInt64(_mData, pos) : 0UL;
        }

        public float ReadFloat()
        {
            int pos;
            return Take(4, out pos) ? BitConverter.ToSingle(_mData, pos) : 0f;
        }

        public string ReadString()
        {
            // If the length read fails it yields 0, and Take(0) at the end succeeds, so the result
            // is an empty string.
            int size = ReadUShort();
            int pos;
            return Take(size, out pos) ? Encoding.UTF8.GetString(_mData, pos, size) : string.Empty;
        }
    }
}
