/*
 * Tracks the asset bundles listed in the bundle manifest as a graph of BundleInfo nodes keyed by
 * bundle path, each linked to the nodes of all its dependencies. LoadFile hands a caller the node
 * plus its dependencies and records the caller in each node's Refs; the bundles then load
 * asynchronously from the persistent data path through one coroutine that drains a shared queue.
 * Unloading is reference-counted: a bundle is unloaded once no live object refers to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public sealed class AssetBundleManager {
	public static AssetBundleManager Instance = new AssetBundleManager();

	private Dictionary<string, BundleInfo> _bundleTable = new Dictionary<string, BundleInfo>();
	private HashSet<BundleInfo> _checks = new HashSet<BundleInfo>();
	private List<BundleInfo> _requests = new List<BundleInfo>();
	private List<AssetBundleCreateRequest> _createRequests = new List<AssetBundleCreateRequest>();

	public AssetBundleManager() {}

	/// <summary>
	/// Builds the table only for the bundles named in StartupPrepack plus everything they depend
	/// on; the manifest is then discarded, keeping only names and links.
	/// </summary>
	public void LoadInitManifest() {
		string[] bundleNames;
		LoadInitBundleNames(out bundleNames);
		AssetBundle manifestBundle;
		AssetBundleManifest manifest;
		LoadManifestFile(out manifestBundle, out manifest);
		bundleNames = GetDependencies(manifest, bundleNames);
		LoadManifestDependencies(manifest, bundleNames, out _bundleTable);
		Object.DestroyImmediate(manifest, true);
		manifestBundle.Unload(true);
	}

	public void LoadManifest() {
		AssetBundle manifestBundle;
		AssetBundleManifest manifest;
		LoadManifestFile(out manifestBundle, out manifest);
		LoadManifestDependencies(manifest, manifest.GetAllAssetBundles(), out _bundleTable);
		Object.DestroyImmediate(manifest, true);
		manifestBundle.Unload(true);
	}

	/// <summary>
	/// Rebuilds from the current manifest, then puts back the old BundleInfo objects for paths
	/// present in both tables and points new dependency slots at them, so loaded bundles and Refs
	/// survive. Paths absent from the new manifest drop out.
	/// </summary>
	public void ReloadManifest() {
		Dictionary<string, BundleInfo> oldTable = _bundleTable;
		LoadManifest();
		BundleInfo existing;
		BundleInfo[] dependencies;
		foreach (KeyValuePair<string, BundleInfo> entry in _bundleTable) {
			dependencies = entry.Value.Dependencies;
			for (int i = 0; i < dependencies.Length; i++) {
				if (oldTable.TryGetValue(dependencies[i].BundlePath, out existing)) {
					dependencies[i] = existing;
				}
			}
		}
		foreach (KeyValuePair<string, BundleInfo> entry in oldTable) {
			if (_bundleTable.TryGetValue(entry.Key, out existing)) {
				_bundleTable[entry.Key] = entry.Value;
			}
		}
	}

	private void LoadInitBundleNames(out string[] bundleNames) {
		List<string> names = new List<string>();
		// Resources.Load takes a name without extension, so this loads "StartupPrepack"; each line
		// is read as one bundle name.
		TextAsset textAsset = Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension("StartupPrepack.xml"));
		using (MemoryStream stream = new MemoryStream(textAsset.bytes)) {
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true)) {
				while (!reader.EndOfStream) {
					names.Add(reader.ReadLine());
				}
			}
		}
		bundleNames = names.ToArray();
		Resources.UnloadAsset(textAsset);
	}

	private void LoadManifestFile(out AssetBundle assetBundle, out AssetBundleManifest manifest) {
		// Resolves to the persistent data path plus the name "assets" (the build folder's name),
		// the manifest bundle file.
		string path = Application.persistentDataPath + "/" + Path.GetFileNameWithoutExtension(Path.GetDirectoryName("Bundle/android/assets/"));
		assetBundle = AssetBundle.LoadFromFile(path);
		manifest = assetBundle.LoadAsset<AssetBundleManifest>(typeof(AssetBundleManifest).Name);
	}

	private string[] GetDependencies(AssetBundleManifest manifest, string[] searchBundleNames) {
		// The result starts as the input, so input names must already be unique, or table.Add in
		// LoadManifestDependencies throws. GetAllDependencies is transitive, so one pass suffices.
		List<string> result = new List<string>(searchBundleNames);
		string[] dependencies;
		for (int i = 0; i < searchBundleNames.Length; i++) {
			dependencies = manifest.GetAllDependencies(searchBundleNames[i]);
			for (int j = 0; j < dependencies.Length; j++) {
				if (!result.Contains(dependencies[j])) {
					result.Add(dependencies[j]);
				}
			}
		}
		result.Sort();
		return result.ToArray();
	}

	private void LoadManifestDependencies(AssetBundleManifest manifest, string[] bundleNames, out Dictionary<string, BundleInfo> dict) {
		BundleInfo info;
		Dictionary<string, BundleInfo> table = new Dictionary<string, BundleInfo>();
		List<BundleInfo> infos = new List<BundleInfo>(bundleNames.Length);
		List<string[]> dependencyNames = new List<string[]>(bundleNames.Length);
		// The first pass creates every node so the second can link dependencies by reference; a
		// dependency not in bundleNames stays null in its slot.
		for (int i = 0; i < bundleNames.Length; i++) {
			dependencyNames.Add(manifest.GetAllDependencies(bundleNames[i]));
			info = new BundleInfo();
			info.BundlePath = bundleNames[i];
			info.Dependencies = new BundleInfo[dependencyNames[i].Length];
			infos.Add(info);
			table.Add(bundleNames[i], info);
		}
		BundleInfo[] dependencies;
		for (int i = 0; i < infos.Count; i++) {
			dependencies = infos[i].Dependencies;
			for (int j = 0; j < dependencies.Length; j++) {
				table.TryGetValue(dependencyNames[i][j], out dependencies[j]);
			}
		}
		dict = table;
	}

	private IEnumerator LoadAssetBundle(BundleInfo bundle) {
		if (bundle.AssetBundle) {
			yield break;
		}
		// _checks holds exactly the nodes currently queued, so a bundle is never queued twice.
		if (!_checks.Add(bundle)) {
			yield break;
		}
		int initCount = _requests.Count;
		_requests.Add(bundle);
		BundleInfo[] dependencies = bundle.Dependencies;
		for (int i = 0; i < dependencies.Length; i++) {
			if (dependencies[i].AssetBundle) {
				continue;
			}
			if (!_checks.Add(dependencies[i])) {
				continue;
			}
			_requests.Add(dependencies[i]);
		}
		// A non-empty queue means an earlier call's coroutine is already draining it and will pick
		// up the new entries, so this one exits.
		if (initCount > 0) {
			yield break;
		}
		while (_requests.Count > 0) {
			yield return null;
			AssetBundleCreateRequest createRequest;
			// _requests and _createRequests are index-aligned; entries past _createRequests.Count
			// are new and get their async load started here.
			for (int i = _createRequests.Count; i < _requests.Count; i++) {
				string path = Application.persistentDataPath + "/" + _requests[i].BundlePath;
				createRequest = AssetBundle.LoadFromFileAsync(path);
				_createRequests.Add(createRequest);
			}
			for (int i = 0; i < _createRequests.Count; i++) {
				createRequest = _createRequests[i];
				if (!createRequest.isDone) {
					continue;
				}
				bundle = _requests[i];
				bundle.AssetBundle = createRequest.assetBundle;
				_checks.Remove(bundle);
				// Removing at the same index from both lists keeps them aligned, and i-- revisits
				// the shifted slot: with [A,B,C] and B done, C moves to index 1 and is checked
				// next.
				_requests.RemoveAt(i);
				_createRequests.RemoveAt(i);
				i--;
			}
		}
	}

	public BundleInfo[] LoadFile(string assetBundlePath, Object usingObject) {
		BundleInfo info;
		BundleInfo[] result = null;
		if (_bundleTable.TryGetValue(assetBundlePath, out info)) {
			BundleInfo[] dependencies = info.Dependencies;
			// Returns null for an unknown path; otherwise slot 0 is the bundle itself, followed by
			// its dependencies, each gaining usingObject in Refs once per call.
			result = new BundleInfo[1 + dependencies.Length];
			result[0] = info;
			result[0].Refs.Add(usingObject);
			for (int i = 0; i < dependencies.Length; i++) {
				result[i + 1] = dependencies[i];
				result[i + 1].Refs.Add(usingObject);
			}
			App.Behaviour.StartCoroutine(LoadAssetBundle(info));
		}
		return result;
	}

	public void UnloadAssetBundles(BundleInfo[] bundles, Object usingObject) {
		// A destroyed or null usingObject skips the release; its refs are cleared later by
		// UnloadUnusedAssetBundles. Unload(true) also destroys assets already loaded from the
		// bundle.
		if (bundles != null && usingObject) {
			List<Object> refs;
			for (int i = 0; i < bundles.Length; i++) {
				refs = bundles[i].Refs;
				refs.Remove(usingObject);
				if (refs.Count <= 0 && bundles[i].AssetBundle) {
					bundles[i].AssetBundle.Unload(true);
					bundles[i].AssetBundle = null;
				}
			}
		}
	}

	public void UnloadUnusedAssetBundles() {
		List<Object> refs;
		foreach (BundleInfo info in _bundleTable.Values) {
			refs = info.Refs;
			// Walks backward so RemoveAt does not skip entries; destroyed objects test false.
			for (int i = refs.Count - 1; i >= 0; i--) {
				if (!refs[i]) {
					refs.RemoveAt(i);
				}
			}
			if (refs.Count <= 0 && info.AssetBundle) {
				info.AssetBundle.Unload(true);
				info.AssetBundle = null;
			}
		}
	}

	public class BundleInfo {
		public string BundlePath;
		public BundleInfo[] Dependencies;
		public AssetBundle AssetBundle;
		public List<Object> Refs = new List<Object>();

		public BundleInfo() {}
	}
}
