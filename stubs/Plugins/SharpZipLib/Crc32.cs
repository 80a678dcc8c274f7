// Stand-in for SharpZipLib's Crc32 checksum (plug-in not available here): called members only; computes the real CRC-32.
namespace ICSharpCode.SharpZipLib.Checksums
{
    public sealed class Crc32
    {
        static readonly uint[] s_Table = BuildTable();

        uint m_Crc;

        static uint[] BuildTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        public long Value
        {
            get { return m_Crc; }
        }

        public void Reset()
        {
            m_Crc = 0;
        }

        public void Update(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException("buffer");
            }
            Update(buffer, 0, buffer.Length);
        }

        public void Update(byte[] buffer, int offset, int count)
        {
            // Unchecked here: a null buffer or an overrun fails on access and a negative count
            // does nothing, where SharpZipLib throws ArgumentNullException or
            // ArgumentOutOfRangeException.
            uint c = ~m_Crc;
            for (int i = offset; i < offset + count; i++)
            {
                c = s_Table[(c ^ buffer[i]) & 0xFF] ^ (c >> 8);
            }
            m_Crc = ~c;
        }
    }
}
