/*
 * Shows an on-screen panel with two editable URL fields. Each field loads an asset bundle's main
 * GameObject over WWW: the first keeps it in a prefab list, and the second instantiates it under a
 * shared root object. Prefab loads keep their bundles open in _assetBundleList, while UI loads
 * unload the bundle right after instantiating. Update runs a periodic cleanup that unloads unused
 * assets and forces garbage collection.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 載入工具
/// </summary>
public class AssetLoadTool : MonoBehaviour
{
	private GameObject target;
	private AsyncOperation asyncOperation;
	private List<GameObject> _prefabList = new List<GameObject>();
	private List<AssetBundle> _assetBundleList = new List<AssetBundle>();
	private string _prefabURL = @"file://D:\Projects\BRIDATO\BRIDATO-Client-1\LocalData\Bridato\AssetBundle\Windows\UI\SmallLearnCardVX.unity3d";
	private string _inputURL = @"file://D:\Projects\EVLALIO\EVLALIO-Client-1\LocalData\Bridato\AssetBundle\Windows\UI\new01ui.unity3d";
	private DateTime collectTime = DateTime.Now;

	private IEnumerator LoadPrefab(string url)
	{
		string prefabName = Path.GetFileNameWithoutExtension(url);
		// Prefabs are matched by file name without extension, so a second URL with the same file
		// name in another folder is skipped.
		if(this._prefabList.FindIndex(it => it.name == prefabName) >= 0)
			yield break;

		WWW prefabLoader = new WWW(url);
		yield return prefabLoader;

		GameObject prefabObject = prefabLoader.assetBundle.LoadAsset<GameObject>(prefabLoader.assetBundle.mainAsset.name);
		// The bundle stays loaded and is tracked here; only the WWW wrapper is disposed.
		this._assetBundleList.Add(prefabLoader.assetBundle);
		prefabLoader.Dispose();
		this._prefabList.Add(prefabObject);
		// Drops entries Unity reports as null or destroyed, including a null result from
		// LoadAsset.
		this._prefabList.RemoveAll(it => it == null);
	}

	private IEnumerator LoadUI(string url)
	{
		WWW loader = new WWW(url);
		yield return loader;

		// The root is created on the first UI load and reused by every later one.
		if(target == null)
		{
			target = new GameObject("ObjectRoot");
			target.transform.localPosition = Vector3.zero;
			target.transform.localEulerAngles = Vector3.zero;
			target.transform.localScale = Vector3.one;
		}

		GameObject obj = Instantiate(loader.assetBundle.LoadAsset<GameObject>(loader.assetBundle.mainAsset.name));
		obj.transform.parent = target.transform;
		// Unloading with false frees the bundle but keeps the instantiated object and the assets
		// it already uses.
		loader.assetBundle.Unload(false);
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 100, 25), "資源路徑(Prefab)");
		this._prefabURL = GUI.TextArea(new Rect(10, 35, 700, 25), this._prefabURL);
		if(GUI.Button(new Rect(10, 65, 60, 25), "載入") && !string.IsNullOrEmpty(this._prefabURL))
			StartCoroutine(LoadPrefab(this._prefabURL));

		GUI.Label(new Rect(10, 110, 100, 25), "資源路徑(UI)");
		this._inputURL = GUI.TextArea(new Rect(10, 135, 700, 25), this._inputURL);
		if(GUI.Button(new Rect(10, 165, 60, 25), "載入") && !string.IsNullOrEmpty(this._inputURL))
			StartCoroutine(LoadUI(this._inputURL));
	}

	private void Update()
	{
		// Runs every 5 seconds of wall-clock time. A new UnloadUnusedAssets starts only after the
		// previous one is done, but GC.Collect runs on every tick.
		if(DateTime.Now >= collectTime.AddSeconds(5))
		{
			if(asyncOperation == null || asyncOperation.isDone)
			{
				this.asyncOperation = Resources.UnloadUnusedAssets();
				Debug.Log("資源回收");
			}
			System.GC.Collect();
			this.collectTime = DateTime.Now;
			Debug.Log("垃圾回收：" + this.collectTime);
		}
	}

	private void OnApplicationQuit()
	{
	}
}
