// Stand-in game server: the game's frame format (src/PlayerPacket.cs), written again for the server side.
// A frame is [57 5B] ("字" in UTF-16LE), [int32 LE length = 2 + body], [main u8][sub u8][body], every byte XORed
// with 0x6F. Integers are little-endian; a string is an int32 count of UTF-16 units, then UTF-16LE.
using System;
using System.IO;
using System.Text;

namespace Servers
{
    public static class Frame
    {
        public const byte Key = 0x6F;
        public const int HeaderSize = 6;
        public const int MaxLength = 1024 * 1024;
        static readonly byte[] HeaderID = Encoding.Unicode.GetBytes("字");

        public static byte[] Encode(byte main, byte sub, byte[] body)
        {
            byte[] frame = new byte[HeaderSize + 2 + body.Length];
            frame[0] = HeaderID[0];
            frame[1] = HeaderID[1];
            BitConverter.GetBytes(2 + body.Length).CopyTo(frame, 2);
            frame[HeaderSize] = main;
            frame[HeaderSize + 1] = sub;
            body.CopyTo(frame, HeaderSize + 2);
            for (int i = 0; i < frame.Length; i++)
                frame[i] ^= Key;
            return frame;
        }

        static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buffer, got, count - got);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        /// <summary>Reads one frame: false at end of stream; throws on a bad header or length.</summary>
        public static bool Read(Stream stream, out byte main, out byte sub, out byte[] body)
        {
            main = sub = 0;
            body = null;
            byte[] header = new byte[HeaderSize];
            if (!ReadExactly(stream, header, HeaderSize))
                return false;
            for (int i = 0; i < HeaderSize; i++)
                header[i] ^= Key;
            if (header[0] != HeaderID[0] || header[1] != HeaderID[1])
                throw new InvalidDataException(string.Format("bad frame header {0:X2} {1:X2}", header[0], header[1]));
            int length = BitConverter.ToInt32(header, 2);
            if (length < 2 || length > MaxLength)
                throw new InvalidDataException("bad frame length " + length);
            byte[] data = new byte[length];
            if (!ReadExactly(stream, data, length))
                return false;
            for (int i = 0; i < length; i++)
                data[i] ^= Key;
            main = data[0];
            sub = data[1];
            body = new byte[length - 2];
            Array.Copy(data, 2, body, 0, body.Length);
            return true;
        }
    }

    /// <summary>Builds a packet body in the order the client decodes it.</summary>
    public class PacketWriter
    {
        readonly MemoryStream _stream = new MemoryStream();

        public PacketWriter U8(int value) { _stream.WriteByte((byte)value); return this; }
        public PacketWriter U16(int value) { return Raw(BitConverter.GetBytes((ushort)value)); }
        public PacketWriter U32(uint value) { return Raw(BitConverter.GetBytes(value)); }
        public PacketWriter U64(ulong value) { return Raw(BitConverter.GetBytes(value)); }

        public PacketWriter Str(string value)
        {
            value = value ?? string.Empty;
            Raw(BitConverter.GetBytes(value.Length));
            return Raw(Encoding.Unicode.GetBytes(value));
        }

        PacketWriter Raw(byte[] bytes) { _stream.Write(bytes, 0, bytes.Length); return this; }

        public byte[] ToArray() { return _stream.ToArray(); }
    }

    /// <summary>Reads a packet body; like the client's decoder, a field past the end reads as 0 or "".</summary>
    public class PacketReader
    {
        readonly byte[] _data;
        int _pos;

        public PacketReader(byte[] data) { _data = data; }

        public int Remaining { get { return _data.Length - _pos; } }

        byte[] Take(int count)
        {
            if (Remaining < count)
            {
                _pos = _data.Length;
                return new byte[Math.Max(count, 8)];
            }
            byte[] bytes = new byte[Math.Max(count, 8)];
            Array.Copy(_data, _pos, bytes, 0, count);
            _pos += count;
            return bytes;
        }

        public byte U8() { return Take(1)[0]; }
        public ushort U16() { return BitConverter.ToUInt16(Take(2), 0); }
        public uint U32() { return BitConverter.ToUInt32(Take(4), 0); }
        public ulong U64() { return BitConverter.ToUInt64(Take(8), 0); }

        public string Str()
        {
            int count = (int)U32();
            if (count <= 0 || Remaining < count * 2)
                return string.Empty;
            string value = Encoding.Unicode.GetString(_data, _pos, count * 2);
            _pos += count * 2;
            return value.Trim('\0');
        }
    }
}
