// Stand-ins for Unity's UnityEngine.Texture, Texture2D, RenderTexture and WebCamTexture. Nothing is
// drawn or uploaded to a GPU: a Texture2D keeps its size and RGBA pixels, LoadImage reads the size
// from PNG/JPEG data and keeps the bytes, EncodeToPNG writes a real PNG of the texture.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        protected int _width;
        protected int _height;

        public virtual int width { get { return _width; } }
        public virtual int height { get { return _height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public Vector2 texelSize { get { return new Vector2(1f / width, 1f / height); } }

        // No GPU here: the handle is a number that stands for this texture only.
        public IntPtr GetNativeTexturePtr()
        {
            return new IntPtr(GetInstanceID());
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat _format;
        byte[] _pixels;     // RGBA, rows from the bottom as Unity keeps them; null = all clear
        byte[] _image;      // the PNG/JPEG data given to LoadImage while the pixels are not changed

        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            _width = width;
            _height = height;
            _format = format;
        }

        public TextureFormat format { get { return _format; } }

        public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipChain, bool linear, IntPtr nativeTex)
        {
            // nativeTex, linear and mipChain are ignored and a fresh texture is made, whereas
            // Unity wraps the given native texture.
            return new Texture2D(width, height, format, mipChain);
        }

        // Reads the size from a PNG (IHDR) or JPEG (SOF marker); false when the data is neither.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h))
                return false;
            // Unlike Unity, the image is not decoded: the pixels stay all clear and the format
            // keeps its old value, where Unity makes JPEG data RGB24 and PNG data ARGB32.
            _width = w;
            _height = h;
            _pixels = null;
            _image = (byte[])data.Clone();
            return true;
        }

        internal static bool ImageSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24)
                return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16, 4);
                height = BigEndian(data, 20, 4);
                return width > 0 && height > 0;
            }
            if (data[0] != 0xFF || data[1] != 0xD8)
                return false;
            for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = BigEndian(data, i + 5, 2);
                    width = BigEndian(data, i + 7, 2);
                    return width > 0 && height > 0;
                }
            }
            return false;
        }

        static int BigEndian(byte[] data, int at, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | data[at + i];
            return value;
        }

        byte[] Pixels
        {
            get
            {
                if (_pixels == null || _pixels.Length != _width * _height * 4)
                    _pixels = new byte[_width * _height * 4];
                return _pixels;
            }
        }

        // Copies the screen into the texture; the screen here is blank (opaque black).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            byte[] pixels = Pixels;
            _image = null;
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, _height); y++)
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, _width); x++)
                {
                    int i = (y * _width + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
        }

        public void Apply()
        {
        }

        /// <summary>
        /// This does nothing, whereas Unity's Compress switches the texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality)
        {
        }

        public byte[] EncodeToPNG()
        {
            // PNG data from LoadImage comes back unchanged while the pixels are untouched; JPEG
            // data falls through and encodes the clear pixels, where Unity encodes the decoded
            // image.
            if (_image != null && _image[0] == 0x89)
                return (byte[])_image.Clone();
            bool rgb = _format == TextureFormat.RGB24;
            int channels = rgb ? 3 : 4;
            byte[] pixels = Pixels;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + _width * channels];
                for (int y = _height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < _width; x++)
                        Buffer.BlockCopy(pixels, (y * _width + x) * 4, row, 1 + x * channels, channels);
                    zlib.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutBigEndian(header, 0, _width);
            PutBigEndian(header, 4, _height);
            header[8] = 8;
            header[9] = (byte)(rgb ? 2 : 6);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBigEndian(byte[] data, int at, int value)
        {
            for (int i = 0; i < 4; i++)
                data[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            PutBigEndian(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
                chunk[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            PutBigEndian(chunk, 8 + data.Length, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        /// <summary>
        /// depth and format are dropped, whereas Unity keeps them on the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            _width = width;
            _height = height;
        }

        public bool Create()
        {
            // This allocates nothing, whereas Unity creates the texture on the GPU here.
            return true;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // No camera on this machine: the device list is empty and Play/Stop only keep the state.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }

        public WebCamTexture(string deviceName) : this(deviceName, 16, 16, 30)
        {
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            _width = requestedWidth;
            _height = requestedHeight;
        }

        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
