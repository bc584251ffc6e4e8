/*
 * Static helpers over System.IO for existence checks, deletion, directory creation, byte reading
 * and writing, and copying, plus sorted listings. GetSortFiles builds on GetSortDirectories to
 * list the files of a whole tree, with subdirectory files first and the root's own files last.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public class CFile
{
	/// <summary>
	/// 判斷資料夾是否存在
	/// </summary>
	public static bool ExistsDir(string path)
	{
		return Directory.Exists(path);
	}
	
	/// <summary>
	/// 判斷檔案是否存在
	/// </summary>
	public static bool Exists(string path)
	{
		return File.Exists(path);
	}

	/// <summary>
	/// 刪除資料夾
	/// </summary>
	public static void DeleteDir(string path)
	{
		// Directory.Delete without the recursive flag throws IOException when the directory is not
		// empty.
		Directory.Delete(path);
	}

	/// <summary>
	/// 刪除檔案
	/// </summary>
	public static void Delete(string path)
	{
		File.Delete(path);
	}

	public static void DisableBackupFlag(string path)
	{
	}

	public static void DisableBackupFlag()
	{
		// Passes the persistent data folder and the parent folder of the temporary cache path to
		// the per-path overload.
		DisableBackupFlag(Application.persistentDataPath);

		DisableBackupFlag(Path.GetDirectoryName(Application.temporaryCachePath));
	}

	/// <summary>
	/// 建立目錄
	/// </summary>
	public static void CreateDirectory(string path)
	{
		if(!ExistsDir(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	/// <summary>
	/// 讀檔
	/// </summary>
	public static byte[] ReadAllBytes(string path)
	{
		return File.ReadAllBytes(path);
	}

	/// <summary>
	/// 寫檔
	/// </summary>
	public static void WriteAllBytes(string path, byte[] bytes)
	{
		File.WriteAllBytes(path, bytes);
	}

	/// <summary>
	/// 排序檔名
	/// </summary>
	public static string[] GetSortDirectory(string searchDir)
	{
		// Returns only immediate subdirectories, ordered by Array.Sort's default string comparer.
		string[] items = Directory.GetDirectories(searchDir, "*.*");
		Array.Sort(items);
		
		return items;
	}

	/// <summary>
	/// 排序包括子資料夾內檔名
	/// </summary>
	public static string[] GetSortDirectories(string searchDir)
	{
		string[] items = Directory.GetDirectories(searchDir, "*.*");
		List<string> directories = new List<string>(items);
		
		// Count grows as children are inserted right after their parent, so the loop walks the
		// whole tree: with A and B under the root and A1 under A, the list goes from [A, B] to [A,
		// A1, B].
		for(int i = 0; i < directories.Count; i++)
		{
			items = Directory.GetDirectories(directories[i], "*.*");
			
			if(items.Length > 0)
			{
				directories.InsertRange(i + 1, items);
			}
		}
		
		// This sort replaces the tree order, and searchDir itself is never in the list.
		directories.Sort();
		return directories.ToArray();
	}

	/// <summary>
	/// 排序檔名
	/// </summary>
	public static List<string> GetSortFiles(string searchDir, string searchPattern)
	{
		List<string> fileNames = new List<string>();
		string[] items;
		string[] dirs = GetSortDirectories(searchDir);

		foreach(string item in dirs)
		{
			items = Directory.GetFiles(item, searchPattern);
			Array.Sort(items);
			fileNames.AddRange(items);
		}
		
		// Files directly in searchDir are added after every subdirectory's files.
		items = Directory.GetFiles(searchDir, searchPattern);
		Array.Sort(items);
		fileNames.AddRange(items);
		
		return fileNames;
	}
	
	public static void Copy(string sourcePath, string targetPath)
	{
		try
		{
			string targetDirName = Path.GetDirectoryName(targetPath);
			Directory.CreateDirectory(targetDirName);
			File.Copy(sourcePath, targetPath, true);
		}
		catch(Exception ex)
		{
			// Any failure, including a missing source, is logged and swallowed, so callers cannot
			// tell whether the copy happened.
			Debug.LogError(string.Format("複製檔案失敗：{0}  錯誤訊息={1}", sourcePath, ex.Message));
		}
	}
}
