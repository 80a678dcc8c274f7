/*
 * Reads and writes the binary layout of config tables: little-endian 2- and 4-byte numbers,
 * one-byte bools, and strings as a 4-byte byte count followed by UTF-8. Reading fills a byte
 * buffer through ReadData, ReadFileOnly or ReadFromBytes and moves a cursor forward, with Take
 * checking each step against the end. Writing uses the same buffer: StartWrite sets it up, the
 * Write methods append to it, and EndWrite or GetBytes take the result. Because reading and
 * writing share _data and _length, an object does one or the other at a time.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace ConfigData
{
    public class RawFile
    {
        // When set, a table whose file carries another column CRC than its class is not read.
        public static bool s_IsCheckKeyCRC = true;

        /// <summary>
        /// When reading, _length is the byte count and _position is the cursor. When writing,
        /// _length is the number of bytes written so far, and _data may have spare room.
        /// </summary>
        byte[] _data;
        int _length;
        int _position;
        string _fileName = string.Empty;

        public string FileName
        {
            get { return _fileName; }
        }

        // Finds the file under root first (the writable folder), then in the packaged data.
        public bool ReadData(string root, string fileName)
        {
            _fileName = fileName;
            byte[] bytes = DataLoader.ReadData(root, fileName);
            if (bytes == null)
            {
                Reset(null);
                return false;
            }
            Reset(bytes);
            return true;
        }

        /// <summary>
        /// Only this path is tried; there is no fallback.
        /// </summary>
        public bool ReadFileOnly(string fullPath)
        {
            _fileName = fullPath;
            if (!File.Exists(fullPath))
            {
                Reset(null);
                return false;
            }
            Reset(File.ReadAllBytes(fullPath));
            return true;
        }

        /// <summary>
        /// Null gives an empty buffer and false.
        /// </summary>
        public bool ReadFromBytes(byte[] bytes)
        {
            Reset(bytes);
            return bytes != null;
        }

        // A file of the game's data (relative to RawDataConfig.s_RootPath, then to the packaged data), or null.
        public static RawFile CreateFromFileSystem(string fileName, bool reportError)
        {
            RawFile file = new RawFile();
            if (!file.ReadData(RawDataConfig.s_RootPath, fileName))
            {
                if (reportError)
                {
                    Debug.LogErrorFormat("RawFile: unable to load {0}", fileName);
                }
                return null;
            }
            return file;
        }

        void Reset(byte[] bytes)
        {
            // A failed load leaves an empty buffer, so EndOfFile is true at once and any read
            // throws.
            _data = bytes ?? new byte[0];
            _length = _data.Length;
            _position = 0;
        }

        public bool EndOfFile()
        {
            return _position >= _length;
        }

        // Moves the cursor over count bytes; reading past the end is an error of the file's layout.
        void Take(int count)
        {
            // With 10 bytes at position 8, ReadInt asks for 4, and 12 > 10, so the cursor moves to
            // 10 and EndOfStreamException is thrown; RawDataDictionary catches it.
            if (count < 0 || _position + count > _length)
            {
                _position = _length;
                throw new EndOfStreamException(string.Format("RawFile {0}: read past the end", _fileName));
            }
            _position += count;
        }

        public byte ReadByte()
        {
            Take(1);
            return _data[_position - 1];
        }

        public bool ReadBool()
        {
            return ReadByte() != 0;
        }

        public short ReadShort()
        {
            Take(2);
            return BitConverter.ToInt16(Ordered(_position - 2, 2), 0);
        }

        public int ReadInt()
        {
            Take(4);
            return BitConverter.ToInt32(Ordered(_position - 4, 4), 0);
        }

        public float ReadFloat()
        {
            Take(4);
            return BitConverter.ToSingle(Ordered(_position - 4, 4), 0);
        }

        public int intRead()
        {
            return ReadInt();
        }

        public float floatRead()
        {
            return ReadFloat();
        }

        public string ReadString()
        {
            int count = ReadInt();
            // A count of zero gives the empty string; a negative count fails in Take.
            if (count == 0)
            {
                return string.Empty;
            }
            Take(count);
            return Encoding.UTF8.GetString(_data, _position - count, count);
        }

        byte[] Ordered(int start, int count)
        {
            // Works on a copy, so the reversal on big-endian machines does not change the loaded
            // data.
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(_data, start, bytes, 0, count);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        public void StartWrite(int capacity)
        {
            // Writing starts at the front, and a capacity under 16 is raised to 16.
            _data = new byte[Math.Max(capacity, 16)];
            _length = 0;
            _position = 0;
        }

        void Put(byte[] bytes)
        {
            // Call StartWrite first: without it a 1024-byte buffer is made only when none exists,
            // and after a read the writes land after the loaded bytes.
            if (_data == null)
            {
                StartWrite(1024);
            }
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            PutRaw(bytes);
        }

        void PutRaw(byte[] bytes)
        {
            if (_length + bytes.Length > _data.Length)
            {
                // The buffer grows to double its size or to what is needed, whichever is larger: a
                // 16-byte buffer holding 14 bytes, given 4 more, grows to 32.
                Array.Resize(ref _data, Math.Max(_data.Length * 2, _length + bytes.Length));
            }
            Buffer.BlockCopy(bytes, 0, _data, _length, bytes.Length);
            _length += bytes.Length;
        }

        public void WriteByte(byte value)
        {
            Put(new byte[] { value });
        }

        public void WriteBool(bool value)
        {
            WriteByte(value ? (byte)1 : (byte)0);
        }

        public void WriteShort(short value)
        {
            Put(BitConverter.GetBytes(value));
        }

        public void WriteInt(int value)
        {
            Put(BitConverter.GetBytes(value));
        }

        public void WriteFloat(float value)
        {
            Put(BitConverter.GetBytes(value));
        }

        public void WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WriteInt(bytes.Length);
            if (_data == null)
            {
                StartWrite(1024);
            }
            // The string's bytes are not reversed, because UTF-8 has no byte order.
            PutRaw(bytes);
        }

        public byte[] GetBytes()
        {
            // Copies only the bytes written or loaded, not the spare capacity.
            byte[] bytes = new byte[_data == null ? 0 : _length];
            if (bytes.Length > 0)
            {
                Buffer.BlockCopy(_data, 0, bytes, 0, bytes.Length);
            }
            return bytes;
        }

        // Writes what was written since StartWrite to the file, making its folder if needed.
        public void EndWrite(string fullPath)
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(fullPath, GetBytes());
            _fileName = fullPath;
        }
    }
}
