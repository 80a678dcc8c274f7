/*
 * Derives an 8-byte key and a seed from two salts, and recomputes both whenever either salt is
 * set. Encode XORs a byte range with a stream built from the key bytes and a generator that
 * restarts from the seed on every call. Running Encode twice over the same range with the same
 * salts therefore restores the bytes. GetKeyCRC returns a CRC16 of the key.
 */
namespace NetWorkUnit
{
    using System;

    public class Encrypt
    {
        private int _mSelfSalt;
        private int _mTargetSalt;
        private uint _mSeed;
        private readonly byte[] _mKey = new byte[8];

        public void SetSelfSalt(int salt)
        {
            _mSelfSalt = salt;
            MakeKey();
        }

        public void SetTargetSalt(int salt)
        {
            _mTargetSalt = salt;
            MakeKey();
        }

        public uint GetKeyCRC()
        {
            return Utils.CRC16Calc(_mKey, _mKey.Length);
        }

        public void Encode(byte[] buff, int offset, int count)
        {
            uint x = _mSeed;
            int end = offset + count;
            for (int i = offset; i < end; ++i)
            {
                x = unchecked(x * 1103515245u + 12345u);
                // The key index restarts at offset, so buff[offset+9] uses _mKey[1]; the byte cast
                // keeps only the low 8 bits of x>>16.
                buff[i] ^= (byte)(_mKey[(i - offset) & 7] ^ (x >> 16));
            }
        }

        private void MakeKey()
        {
            unchecked
            {
                uint a = (uint)_mSelfSalt;
                uint b = (uint)_mTargetSalt;
                uint lo = a ^ ((b << 13) | (b >> 19));
                uint hi = b + a * 0x9E3779B1u;
                // BitConverter follows the machine's byte order, so the key layout depends on the
                // platform's endianness.
                Array.Copy(BitConverter.GetBytes(lo), 0, _mKey, 0, 4);
                Array.Copy(BitConverter.GetBytes(hi), 0, _mKey, 4, 4);
                _mSeed = lo ^ hi;
            }
        }
    }
}
