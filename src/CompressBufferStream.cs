/*
 * Reads and writes a length-prefixed archive on a stream, where each entry is a 4-byte name
 * length, the UTF-8 name, a 4-byte data length and the data. Writers call PutNextEntry and then
 * Write once per entry. Readers call GetNextEntry and then call Read until it returns 0.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// share ZipOutputStream and ZipInputStream for iOS
/// </summary>
public class CompressBufferStream
{
	public CompressBufferStream(Stream stream)
	{
		_stream = stream;
	}

	public string GetNextEntry()
	{
		string filePath = string.Empty;
		_entryDataLength = 0;
		
		byte[] intBytes = new byte[4];
		
		// When fewer than four bytes are left, an empty name is returned, which ends the caller's
		// loop.
		if(_stream.Length - _stream.Position >= intBytes.Length)
		{
			int length = _stream.Read(intBytes, 0, intBytes.Length);
			
			if(length == intBytes.Length)
			{
				int nameLength = BitConverter.ToInt32(intBytes, 0);

				// A name longer than four bytes needs a larger buffer; shorter names reuse the
				// header buffer.
				if(intBytes.Length < nameLength)
				{
					intBytes = new byte[nameLength];
				}

				length = _stream.Read(intBytes, 0, nameLength);
				
				if(length == nameLength)
				{
					filePath = Encoding.UTF8.GetString(intBytes, 0, nameLength);
					
					byte[] entryDataLengthBytes = new byte[4];
					length = _stream.Read(entryDataLengthBytes, 0, entryDataLengthBytes.Length);
					
					if(length == entryDataLengthBytes.Length)
					{
						_entryDataLength = BitConverter.ToInt32(entryDataLengthBytes, 0);
					}
				}
			}
		}

		return filePath;
	}

	public void PutNextEntry(string name)
	{
		byte[] encodeBytes = Encoding.UTF8.GetBytes(name);
		byte[] outBytes = BitConverter.GetBytes(encodeBytes.Length);
		
		_stream.Write(outBytes, 0, outBytes.Length);
		_stream.Write(encodeBytes, 0, encodeBytes.Length);
	}

	public int Read(byte[] buffer, int offset, int count)
	{
		if(_entryDataLength <= 0 || buffer == null || offset < 0 || count < 0)
		{
			return 0;
		}

		// Caps the read at the stream's remaining bytes, the entry's remaining bytes and count:
		// 10000 bytes left in an entry with count 8192 gives 8192, then 1808, then 0.
		int remainLength = (int)(_stream.Length - _stream.Position);
		remainLength = Math.Min(remainLength, Math.Min(_entryDataLength, count));
		_stream.Read(buffer, offset, remainLength);
		_entryDataLength -= remainLength;

		return remainLength;
	}

	public void Write(byte[] buffer, int offset, int count)
	{
		if(_buffer == null || _buffer.Length < count)
		{
			_buffer = new byte[count];
		}

		// This count is the data length that GetNextEntry reads back for the entry.
		byte[] countBytes = BitConverter.GetBytes(count);

		_stream.Write(countBytes, 0, countBytes.Length);
		_stream.Write(buffer, offset, count);
	}

	public void Flush()
	{
		_stream.Flush();
	}

	public void Close()
	{
		_stream.Dispose();
	}

	private Stream _stream;
	private byte[] _buffer;
	private int _entryDataLength;
}
