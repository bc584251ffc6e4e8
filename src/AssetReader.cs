/*
 * Resolves paths and loads bundles under Application.persistentDataPath, so "dat/item" becomes
 * persistentDataPath + "/dat/item".
 */
using UnityEngine;

/// <summary>
/// 行動裝置端檔案讀取
/// </summary>
public class AssetReader
{
	public static string GetReadPath(string assetPath)
	{
		var dataPath = Application.persistentDataPath + "/";
		return dataPath + assetPath;
	}

	public static AssetBundle LoadAssetBundle(string assetPath)
	{
		var dataPath = Application.persistentDataPath + "/";
		return AssetBundle.LoadFromFile(dataPath + assetPath);
	}
}
