/*
 * Wraps one AssetBundleManager.LoadFile request for obj: isDone turns true once the bundle and
 * every dependency have loaded, and is also true when the path was unknown, in which case
 * assetBundle stays null.
 */
using UnityEngine;

public class AssetBundleReader {
	private Object _obj;
	private AssetBundleManager.BundleInfo[] _bundles;

	public AssetBundleReader(string assetBundlePath, Object obj) {
		_obj = obj;
		_bundles = AssetBundleManager.Instance.LoadFile(assetBundlePath, obj);
		if (_bundles == null) {
			Debug.LogError("資源包管理器找不到：" + assetBundlePath);
		}
	}

	public bool isDone {
		get {
			bool done = true;
			if (_bundles != null) {
				for (int i = 0; i < _bundles.Length; i++) {
					done &= (bool)_bundles[i].AssetBundle;
				}
			}
			return done;
		}
	}

	public AssetBundle assetBundle {
		get {
			return isDone && _bundles != null && _bundles.Length > 0 ? _bundles[0].AssetBundle : null;
		}
	}

	public void UnloadAssetBundles() {
		AssetBundleManager.Instance.UnloadAssetBundles(_bundles, _obj);
	}
}
