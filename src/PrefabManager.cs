/*
 * Loads prefabs from asset bundles for PrefabSlot components and shares each loaded prefab among
 * the slots that asked for the same asset name. Load detaches the slot from the prefab it held,
 * then either hands over an already loaded prefab at once or records the slot on a per-name
 * RequestData and starts a read. Only the first read coroutine polls: it checks every pending
 * reader each frame, while later ones append to the parallel _loaders and _Requests lists and
 * exit. UnloadUnusedAssets drops destroyed slots and unloads the bundle of a loaded entry left
 * without slots.
 */
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrefabManager : MonoBehaviour
{
    /// <summary>
    /// Holds one record per asset name: the bundle path, the asset name inside it, the loaded
    /// prefab (null until loaded), the slots waiting on or using it, and the reader that fetched
    /// its bundle.
    /// </summary>
    public class RequestData
    {
        public string BundleName;
        public string AssetName;
        public GameObject Prefab;
        /// <summary>
        /// Holds each slot once; a slot that asks again while the prefab loads stays queued once.
        /// </summary>
        public List<PrefabSlot> Refs;
        public AssetBundleReader Loader;
    }

    private System.DateTime _RequestTime;

    private Dictionary<string, string> _assetPaths = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by the full name passed to Load, such as "pe/eu_007". Entries are never removed here,
    /// so a name keeps its prefab after its first successful load.
    /// </summary>
    private Dictionary<string, RequestData> _dict = new Dictionary<string, RequestData>();

    /// <summary>
    /// Runs parallel to _Requests: index i of each list belongs to the same read, and both lists
    /// drop that index together when the read finishes.
    /// </summary>
    private List<AssetBundleReader> _loaders = new List<AssetBundleReader>();
    private List<RequestData> _Requests = new List<RequestData>();

    public static PrefabManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Load(PrefabSlot slot, string assetName)
    {
        if (!slot)
        {
            return;
        }

        RequestData data;

        if (slot.Prefab)
        {
            // Finds the entry whose prefab the slot currently holds, so switching a slot to
            // another asset stops it counting toward the old asset's usage.
            string previousName = _dict.Keys.FirstOrDefault(k => _dict[k].Prefab == slot.Prefab);

            if (!string.IsNullOrEmpty(previousName))
            {
                if (_dict.TryGetValue(previousName, out data))
                {
                    data.Refs.Remove(slot);
                }
            }
        }

        if (string.IsNullOrEmpty(assetName))
        {
            slot.Prefab = null;

            if (slot.OnCompleted != null) slot.OnCompleted.Invoke(slot);

            return;
        }

        // An entry with a null Prefab is still loading, and the slot is queued on it; one whose
        // load failed starts a new read.
        if (_dict.TryGetValue(assetName, out data))
        {
            if (data.Prefab)
            {
                slot.Prefab = data.Prefab;

                if (!data.Refs.Contains(slot)) data.Refs.Add(slot);

                if (slot.OnCompleted != null) slot.OnCompleted.Invoke(slot);

                return;
            }
        }
        else
        {
            data = new RequestData();
            data.BundleName = assetName;
            // The bundle path keeps the full name, while the asset inside it is looked up by file
            // name alone. For example, "pe/eu_007" gives bundle "pe/eu_007" (lowercased when read)
            // and asset "eu_007".
            data.AssetName = Path.GetFileNameWithoutExtension(assetName);
            data.Refs = new List<PrefabSlot>();

            _dict.Add(assetName, data);
        }

        if (!data.Refs.Contains(slot)) data.Refs.Add(slot);

        // A read already in flight for this entry is not started twice; the slot just waits in
        // Refs until SetPrefab reaches it.
        if (!_Requests.Contains(data)) StartCoroutine(RequestToRead(data));
    }

    private IEnumerator RequestToRead(RequestData data)
    {
        AssetBundleReader reader;

        if (GlobalDefine.LOAD_EDITOR_ASSET == false)
        {
            string path = data.BundleName.ToLower();
            reader = new AssetBundleReader(path, this);
            data.Loader = reader;

            _Requests.Add(data);
            _loaders.Add(reader);

            // Only the first coroutine polls. Later ones have queued their reader and stop,
            // leaving the running loop to pick them up.
            if (_loaders.Count > 1)
            {
                yield break;
            }
        }
        
        while (_loaders.Count > 0)
        {
            yield return null;

            // 載入Prefab
            for (int i = 0; i < _loaders.Count; i++)
            {
                reader = _loaders[i];

                if (!reader.isDone)
                {
                    continue;
                }

                data = _Requests[i];

                GameObject go = null;
                // A missing bundle or asset is logged and leaves the entry's Prefab null; its
                // slots stay in Refs without getting a callback.
                AssetBundle assetBundle = reader.assetBundle;

                if (assetBundle != null)
                {
                    go = assetBundle.LoadAsset<GameObject>(data.AssetName);
                }

                if (go)
                {
                    SetPrefab(data, go);
                }
                else
                {
                    Debug.LogError(string.Format("Prefab 載入失敗：{0}/{1}", data.BundleName, data.AssetName));
                }

                // Removing at i and stepping back keeps the scan on the entry that slid into index
                // i.
                _loaders.RemoveAt(i);
                _Requests.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Stores the prefab on the entry, so later Load calls return it at once. It then hands the
    /// prefab to each slot in Refs that is still alive and fires that slot's callback.
    /// </summary>
    private void SetPrefab(RequestData data, GameObject prefab)
    {
        data.Prefab = prefab;

        for (int i = 0; i < data.Refs.Count; i++)
        {
            if (data.Refs[i])
            {
                data.Refs[i].Prefab = prefab;

                if (data.Refs[i].OnCompleted != null)
                {
                    data.Refs[i].OnCompleted.Invoke(data.Refs[i]);
                }
            }
        }
    }

    public void UnloadUnusedAssets()
    {
        List<PrefabSlot> refs;
        GameObject go;

        foreach (RequestData data in _dict.Values)
        {
            refs = data.Refs;

            if (refs == null)
            {
                continue;
            }

            for (int i = refs.Count - 1; i >= 0; i--)
            {
                if (!refs[i])
                {
                    refs.RemoveAt(i);
                }
            }

            // A loaded entry with no live slots left gets its bundle unloaded, but the entry and
            // its Prefab reference stay in the dictionary.
            if (refs.Count <= 0)
            {
                go = data.Prefab;

                if (go)
                {
                    if (GlobalDefine.LOAD_EDITOR_ASSET == false)
                    {
                        if (data.Loader != null)
                        {
                            data.Loader.UnloadAssetBundles();
                            data.Loader = null;
                        }
                    }
                }
            }
        }
    }
}
