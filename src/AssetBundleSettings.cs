using UnityEngine;

/// <summary>
/// AssetBundle 的設定紀錄
/// </summary>
public class AssetBundleSettings : ScriptableObject
{
	public AssetBundleFormat Default;

	private static AssetBundleSettings _instance;

	/// <summary>
	/// 目前參考設定
	/// </summary>
	private static AssetBundleSettings Instance
	{
		get
		{
			// The asset must sit under Resources with this class's name; while it is missing,
			// every access repeats the lookup.
			if(_instance == null)
				_instance = Resources.Load(typeof(AssetBundleSettings).Name, typeof(AssetBundleSettings)) as AssetBundleSettings;
			return _instance;
		}
	}
	/// <summary>
	/// 初始化
	/// </summary>
	public static void InitInstance() { _instance = Instance; }
	/// <summary>
	/// 打包格式
	/// </summary>
	public static AssetBundleFormat BundleFormat { get { return Instance.Default; } }
}
