/*
 * LZMA encoding and decoding of byte arrays with a small header, and extraction of the
 * length-prefixed archives read by CompressBufferStream. CompressOutStream writes those archives
 * and tracks the entry and byte totals that CompressBundle uses. Decompress is lazy: each entry is
 * written to disk as the caller enumerates, optionally LZMA-decoded first, and entries that
 * resolve outside the output folder are skipped.
 */
using SevenZip.Compression.LZMA;

using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// lzma壓縮
/// </summary>
public class CompressProcess
{
	public static bool EncodeLzma(byte[] sourceBytes, out byte[] outputBytes)
	{
		try
		{
			SevenZip.Compression.LZMA.Encoder encoder = new SevenZip.Compression.LZMA.Encoder();
			
			using(MemoryStream inStream = new MemoryStream(sourceBytes))
			{
				using(MemoryStream outStream = new MemoryStream())
				{
					// Output layout is the encoder's 5-byte properties, then the 8-byte source
					// length, then the compressed data; DecodeLzma reads them back in this order.
					encoder.WriteCoderProperties(outStream);
					outStream.Write(BitConverter.GetBytes(inStream.Length), 0, 8);
					encoder.Code(inStream, outStream, inStream.Length, -1, null);
					outStream.Flush();
					
					outputBytes = outStream.ToArray();
				}
			}
		}
		catch
		{
			outputBytes = null;
		}
		// Any exception leaves outputBytes null, so a false result always comes with null.
		return outputBytes != null;
	}

	public static bool EncodeLzma(ref byte[] bytes)
	{
		// On failure the caller's array is replaced by null.
		return EncodeLzma(bytes, out bytes);
	}
	
	public static bool DecodeLzma(byte[] sourceBytes, out byte[] outputBytes)
	{
		try
		{
			SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
			
			using(MemoryStream inStream = new MemoryStream(sourceBytes))
			{
				using(MemoryStream outStream = new MemoryStream())
				{
					byte[] properties = new byte[5];
					inStream.Read(properties, 0, 5);
					
					byte[] lengthBytes = new byte[8];
					inStream.Read(lengthBytes, 0, 8);
					long length = BitConverter.ToInt64(lengthBytes, 0);
					
					decoder.SetDecoderProperties(properties);
					// The stored length tells the decoder how many output bytes to produce.
					decoder.Code(inStream, outStream, inStream.Length, length, null);
					outStream.Flush();
					
					outputBytes = outStream.ToArray();
				}
			}
		}
		catch
		{
			outputBytes = null;
		}
		return outputBytes != null;
	}
	
	public static bool DecodeLzma(ref byte[] bytes)
	{
		return DecodeLzma(bytes, out bytes);
	}

	public static bool DecodeLzma(Stream sourceStream, out byte[] outputBytes)
	{
		try
		{
			SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
			
			using(MemoryStream outStream = new MemoryStream())
			{
				byte[] properties = new byte[5];
				// The header is read from the stream's current position.
				sourceStream.Read(properties, 0, 5);

				byte[] lengthBytes = new byte[8];
				sourceStream.Read(lengthBytes, 0, 8);
				long length = BitConverter.ToInt64(lengthBytes, 0);
				
				decoder.SetDecoderProperties(properties);
				decoder.Code(sourceStream, outStream, sourceStream.Length, length, null);
				outStream.Flush();
				
				outputBytes = outStream.ToArray();
			}
		}
		catch
		{
			outputBytes = null;
		}
		return outputBytes != null;
	}

	/// <summary>
	/// 解壓Zip檔
	/// </summary>
	public static IEnumerable Decompress(byte[] bytes, string outputDir)
	{
		using(MemoryStream ms = new MemoryStream(bytes))
		{
			CompressBufferStream unzip = new CompressBufferStream(ms);
			byte[] buffer = new byte[8192];

			string entryName;

			while(!string.IsNullOrEmpty(entryName = unzip.GetNextEntry()))
			{
				using(MemoryStream outputStream = new MemoryStream())
				{
					int len;
					
					while((len = unzip.Read(buffer, 0, buffer.Length)) > 0)
					{
						outputStream.Write(buffer, 0, len);
					}

					byte[] data = outputStream.ToArray();
					
					// 解壓進來的檔案會少去lzma壓縮，所以有需要再丟到解壓
					if(Path.GetExtension(entryName).Length == 0 && AssetBundleSettings.BundleFormat != AssetBundleFormat.Compression)
					{
						DecodeLzma(ref data);
					}

					if(data != null)
					{
						string filePath = Path.Combine(outputDir, entryName);

						// Path.Combine returns a rooted entry name unchanged, and ".." segments
						// can climb out of the folder: with outputDir "/out", "../x" resolves to
						// "/x", which lacks the "/out/" prefix and is skipped.
						if(!IsInsideDir(outputDir, filePath))
						{
							continue;
						}

						string fileDir = Path.GetDirectoryName(filePath);

						if (!Directory.Exists(fileDir))
						{
							Directory.CreateDirectory(fileDir);
						}

						if(File.Exists(filePath))
						{
							File.Delete(filePath);
						}

						File.WriteAllBytes(filePath, data);
					
						// Yields only after the file is written, so a caller that stops early
						// leaves later entries unextracted.
						yield return entryName;
					}
				}
			}
			
			unzip.Close();
		}
	}

	private static bool IsInsideDir(string baseDir, string path)
	{
		string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);

		// The trailing separator keeps a path such as "/out2/a" from matching the root "/out".
		if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}

		return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
	}
}

/// <summary>
/// 寫入Zip檔
/// </summary>
public class CompressOutStream
{
	public CompressOutStream(string aOutputPath)
	{
		_filePath = aOutputPath;

		// File.Create truncates any existing file at that path.
		_zip = new CompressBufferStream(File.Create(aOutputPath));
	}

	public void Write(string filePath, byte[] bytes)
	{
		// The name header goes first, then the length-prefixed data, in the order GetNextEntry and
		// Read expect.
		_zip.PutNextEntry(filePath);
		_zip.Write(bytes, 0, bytes.Length);
		
		_totalEntry++;
		_totalBytes += bytes.Length;
	}

	public void Close()
	{
		_zip.Flush();
		_zip.Close();
	}

	public int TotalEntry
	{
		get
		{
			return _totalEntry;
		}
	}

	public int TotalBytes
	{
		get
		{
			return _totalBytes;
		}
	}

	public string FilePath
	{
		get
		{
			return _filePath;
		}
	}

	private CompressBufferStream _zip;
	private int _totalEntry;
	private int _totalBytes;
	private string _filePath;
}
