/*
 * Packs many asset bundle files into archive files capped by a split size, and parses the
 * resulting index text. Write sizes every file, sorts the files largest first and puts each into
 * the first archive with room, opening a new numbered archive when none fits. Write is lazy, so
 * the archives are closed and bundleText and zipFileList are filled only after the caller
 * enumerates it to the end.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 壓縮整包AssetBundle更新檔
/// </summary>
public class CompressBundle
{
	/// <summary>
	/// 壓縮歷程
	/// </summary>
	public int progress { get; private set; }
	
	/// <summary>
	/// 壓縮歷程最大值
	/// </summary>
	public int maxProgress { get; private set; }

	/// <summary>
	/// run after write() method is done.
	/// </summary>
	public string bundleText { get; private set; }

	/// <summary>
	/// 壓縮檔的檔名串列
	/// </summary>
	public List<string> zipFileList = new List<string>();

	/// <summary>
	/// 壓縮成統整除的AssetBundle更新檔
	/// </summary>
	public IEnumerable Write(string basePath, DownloadBundleInfo[] bundleInfos, string outputPath, int splitFileSize)
	{
		progress = 0;
		maxProgress = bundleInfos.Length;
		zipFileList = new List<string>(bundleInfos.Length);
		
		//1 GB = 1073741824
		//2 MB = 2097152
		int vSplitFileSize = splitFileSize;
		
		// Clamps the split size to the range 2 MB to 1 GB: 0 or a negative value becomes 1 GB, and
		// 1000000 becomes 2 MB.
		if(vSplitFileSize <= 0 || vSplitFileSize > 1073741824)
		{
			vSplitFileSize = 1073741824;	// 1 GB
		}
		else if(vSplitFileSize < (2 * 1024 * 1024))
		{
			vSplitFileSize = (2 * 1024 * 1024);	// 2 MB
		}

		string outputDir = Path.GetDirectoryName(outputPath);
		string outputFileName = Path.GetFileNameWithoutExtension(outputPath);
		string outputFileExt = Path.GetExtension(outputPath);

		foreach(var bundleInfo in bundleInfos)
		{
			FileInfo fileInfo = new FileInfo(basePath + bundleInfo.FilePath);
			bundleInfo.FileSize = (int)fileInfo.Length;
		}

		Array.Sort(bundleInfos, SortByFileSize);

		List<CompressOutStream> allZip = new List<CompressOutStream>();

		foreach(var bundleInfo in bundleInfos)
		{
			progress++;
			// Yields the path before the file is written, so progress counts files started, not
			// files finished.
			yield return bundleInfo.FilePath;

			// A file larger than the split size fits no archive and gets a new one of its own,
			// which is then too full for any later file.
			CompressOutStream zip = FindZip(allZip, bundleInfo.FileSize, vSplitFileSize);
			
			if(zip == null)
			{
				// With output "out/bundle.zip" the archives are out/bundle00.zip, out/bundle01.zip
				// and so on.
				string newOutputPath = outputDir + "/" + outputFileName + allZip.Count.ToString("00") + outputFileExt;
				zip = new CompressOutStream(newOutputPath);
				allZip.Add(zip);
			}
			
			byte[] sourceBytes = CFile.ReadAllBytes(basePath + bundleInfo.FilePath);
			zip.Write(bundleInfo.FilePath, sourceBytes);
		}

		if(allZip.Count > 0)
		{
			List<int> fileCount = new List<int>(allZip.Count);
			
			foreach(var item in allZip)
			{
				zipFileList.Add(item.FilePath);	// 壓縮檔的檔名串列
				fileCount.Add(item.TotalEntry);	// 壓縮檔裡的檔案數量
				item.Close();
			}
			
			StringBuilder builder = new StringBuilder();
			
			foreach(var item in fileCount)
			{
				builder.AppendFormat("{0},", item);
			}

			// One index line: the file name of outputPath, "=", then the entry count of each
			// archive with the trailing comma dropped, e.g. "bundle.zip=12,30".
			bundleText = string.Format("{0}={1}", Path.GetFileName(outputPath), builder.ToString(0, builder.Length - 1));
		}
	}

	/// <summary>
	/// Comparer that gives descending size order, so large files are placed first.
	/// </summary>
	private int SortByFileSize(DownloadBundleInfo a, DownloadBundleInfo b)
	{
		if(a.FileSize < b.FileSize)
		{
			return 1;
		}
		else if(a.FileSize > b.FileSize)
		{
			return-1;
		}
		else
		{
			return 0;
		}
	}

	private CompressOutStream FindZip(List<CompressOutStream> allZip, int fileSize, int splitSize)
	{
		foreach(CompressOutStream zip in allZip)
		{
			// TotalBytes counts only payload bytes, so an archive file can exceed the split size
			// by its entry headers.
			if((zip.TotalBytes + fileSize) <= splitSize)
			{
				return zip;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Parses lines like "bundle.zip=12,30" into a name mapped to [12, 30]; a line without "=" or a
	/// repeated name throws.
	/// </summary>
	public static Dictionary<string, List<int>> GetZipBundleData(byte[] bytes)
	{
		char[] specifiedLineChars = new char[]{ '=' };
		char[] separatedChars = new char[]{ ',' };
		Dictionary<string, List<int>> zipBundleData = new Dictionary<string, List<int>>();
		
		using(MemoryStream ms = new MemoryStream(bytes))
		{
			using(StreamReader stream = new StreamReader(ms, System.Text.Encoding.UTF8))
			{
				while(!stream.EndOfStream)
				{
					string line = stream.ReadLine();
					string[] items = line.Split(specifiedLineChars);
					string[] fileCount = items[1].Split(separatedChars);
					List<int> intFileCount = new List<int>(fileCount.Length);
					
					foreach(var item in fileCount)
					{
						int count = System.Convert.ToInt32(item);
						intFileCount.Add(count);
					}
					
					zipBundleData.Add(items[0], intFileCount);
				}
			}
		}

		return zipBundleData;
	}
}
