// Stand-in for the LZMA SDK's SevenZip.Compression.LZMA Encoder/Decoder (only what src/CompressProcess.cs calls):
// real LZMA done by SharpCompress. The encoder writes the 5 property bytes and then the raw LZMA stream; the decoder
// reads a raw LZMA stream given those 5 bytes and the unpacked size.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	// Progress callback type of the SDK's Code methods; the game passes null, so it is never called.
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}

namespace SevenZip.Compression.LZMA
{
	public class Encoder
	{
		private LzmaEncoderProperties properties = LzmaEncoderProperties.Default;

		public void WriteCoderProperties(Stream outStream)
		{
			byte[] props;
			using (LzmaStream lzma = new LzmaStream(properties, false, Stream.Null))
			{
				props = lzma.Properties;
			}
			outStream.Write(props, 0, 5);
		}

		// inSize -1 means "to the end of inStream"; outSize is not used by the LZMA encoder.
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			long done = 0;
			byte[] buffer = new byte[81920];
			using (LzmaStream lzma = new LzmaStream(properties, false, new KeepOpenStream(outStream)))
			{
				while (inSize < 0 || done < inSize)
				{
					int want = inSize < 0 ? buffer.Length : (int)Math.Min(buffer.Length, inSize - done);
					int read = inStream.Read(buffer, 0, want);
					if (read <= 0)
					{
						break;
					}
					lzma.Write(buffer, 0, read);
					done += read;
				}
			}
		}
	}

	public class Decoder
	{
		private SharpCompress.Compressors.LZMA.Decoder decoder = new SharpCompress.Compressors.LZMA.Decoder();

		public void SetDecoderProperties(byte[] properties)
		{
			decoder.SetDecoderProperties(properties);
		}

		// outSize is the unpacked length; -1 decodes up to the stream's end marker. Like the SDK, an unpacked length
		// of 0 writes nothing (SharpCompress would reject the 5 flush bytes of an empty stream).
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			if (outSize == 0)
			{
				return;
			}
			decoder.Code(inStream, outStream, inSize, outSize, null);
		}
	}

	// Lets the LZMA stream finish (dispose) without closing the caller's output stream.
	internal class KeepOpenStream : Stream
	{
		private Stream inner;

		public KeepOpenStream(Stream inner) { this.inner = inner; }

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return inner.Length; } }
		public override long Position { get { return inner.Position; } set { throw new NotSupportedException(); } }
		public override void Flush() { inner.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }
	}
}
