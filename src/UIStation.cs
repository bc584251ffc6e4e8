/*
 * Keeps one UIController slot per type in GameRegistry.UI, creates controllers on first use
 * through Class, loads their prefabs from asset bundles and destroys hidden ones queued for
 * unloading. A load request appends its type to _TypeRequests, and only the coroutine started by
 * the first pending request runs. That coroutine opens a bundle reader per new request and
 * finishes requests in request order, passing each prefab to the controller's LoadPrefab. Unload
 * and CancelUnload add types to _Garbage or take them out and set DestroyGarbage. Update runs
 * DestroyGarbage after each controller's auto-unload tick, and ClearGarbage then destroys the
 * queued controllers and releases their assets.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

public class UIStation : MonoBehaviour
{
    /// <summary>
    /// Maps a UI type to the index of its UI_SortOrder group, which becomes the controller's layer
    /// index; a type that is not listed gets 0 from TryGetValue in Class.
    /// </summary>
    private Dictionary<Type, int> _sortOrders = new Dictionary<Type, int>();
    /// <summary>
    /// Has a key for every registered type from Init on. The value stays null until Class creates
    /// the controller and goes back to null when ClearGarbage destroys it.
    /// </summary>
    protected Dictionary<Type, UIController> _allUI;
    protected List<Type> _Garbage;
    protected Action DestroyGarbage;
    /// <summary>
    /// Pending load requests in order. Entry i lines up with _loaders[i] and with the coroutine's
    /// assetRequests[i], and finished requests leave the front of all three together.
    /// </summary>
    private List<Type> _TypeRequests = new List<Type>();                // 執行序載入UI
    private List<AssetBundleReader> _loaders = new List<AssetBundleReader>();       // UI載入器
    /// <summary>
    /// Keeps each type's reader after loading, so ClearGarbage can unload its bundle.
    /// </summary>
    private Dictionary<Type, AssetBundleReader> _allLoader = new Dictionary<Type, AssetBundleReader>();
    /// <summary>
    /// Indexed like GameRegistry.UI; holds the time each type's load was requested.
    /// </summary>
    private DateTime[] _loadTimes;


    public void LoadDependencies(Type findType)
    {
        if (findType == null)
        {
            return;
        }

        // A type already waiting is ignored, so repeated requests cannot queue it twice.
        if (_TypeRequests.Contains(findType))
        {
            return;
        }

        _TypeRequests.Add(findType);

        StartCoroutine(LoadProcess(findType));
    }

    private IEnumerator LoadProcess(Type findType)
    {
        // 執行中要等上一個請求結束才進行下一個
        if (_TypeRequests.Count > 1)
        {
            yield break;
        }

        List<AssetBundleRequest> assetRequests = new List<AssetBundleRequest>();

        // 編輯器沒有AssetBundle時直接讀取
        if (GlobalDefine.LOAD_EDITOR_ASSET)
        {
            // With editor assets, requests are only timestamped and dequeued, one per frame.
            while (_TypeRequests.Count > 0)
            {
                yield return null;

                findType = _TypeRequests[0];

                // 備份請求時間
                int index = Array.IndexOf(GameRegistry.UI, findType);

                if (index >= 0)
                {
                    _loadTimes[index] = DateTime.Now;
                }

                _TypeRequests.RemoveAt(0);
            }

            yield break;
        }

        // 載入 AssetBundle
        while (_TypeRequests.Count > 0)
        {
            yield return null;

            // 讀取 AssetBundle
            for (int i = _loaders.Count; i < _TypeRequests.Count; i++)
            {
                // Starting at _loaders.Count opens readers only for requests added since the last
                // pass; for example, with 2 readers open and 3 requests queued, only
                // _TypeRequests[2] is started.
                findType = _TypeRequests[i];

                // 備份請求時間
                int index = Array.IndexOf(GameRegistry.UI, findType);
                if (index >= 0)
                {
                    _loadTimes[index] = DateTime.Now;
                }

                UIController uiController;

                GetPrefabUI(findType, out uiController);
                // The bundle path is "ui/" plus the lowercased type name, so LoginUI gives
                // "ui/loginui", and the asset inside is named exactly like the type.
                string assetPath = "ui/" + findType.Name.ToLower();

                AssetBundleReader loader = new AssetBundleReader(assetPath, uiController);
                _allLoader[findType] = loader;
                _loaders.Add(loader);

                // A null entry marks a reader whose asset load has not started yet.
                assetRequests.Add(null);
            }

            for (int i = 0; i < assetRequests.Count; i++)
            {
                AssetBundleReader loader = _loaders[i];

                if (loader.isDone == false)
                {
                    continue;
                }

                AssetBundleRequest assetRequest = assetRequests[i];

                // Once its bundle is ready, the asset load starts asynchronously; replacing the
                // null entry keeps it from being started again.
                if (assetRequest == null)
                {
                    findType = _TypeRequests[i];
                    assetRequests[i] = loader.assetBundle.LoadAssetAsync<GameObject>(findType.Name);
                }
            }

            // Requests complete only from the front, so a later request that finished first waits
            // until every earlier one is done, and prefabs reach controllers in request order.
            while (assetRequests.Count > 0)
            {
                AssetBundleRequest assetRequest = assetRequests[0];

                if (assetRequest == null)
                {
                    break;
                }

                if (assetRequest.isDone == false)
                {
                    break;
                }

                findType = _TypeRequests[0];

                RETURN_TAG_GUI(findType, assetRequest.asset as GameObject);

                // All three lists drop their first entry together to keep their indices aligned.
                _TypeRequests.RemoveAt(0);
                _loaders.RemoveAt(0);
                assetRequests.RemoveAt(0);
            }
        }
    }

    // ---------------------------------------------------------------------------
    public bool GetPrefabUI<TUI>(out UIController ui) where TUI : UIController
    {
        // Returns true for any registered type, even before its controller exists, in which case
        // ui is null.
        Type uiType = typeof(TUI);

        return _allUI.TryGetValue(uiType, out ui);
    }

    public void SetPrefabUI<TUI>(UIController ui) where TUI : UIController
    {
        // Only replaces the controller of a registered type; an unregistered type is ignored
        // rather than added.
        UIController controller;
        if (GetPrefabUI<TUI>(out controller))
        {
            _allUI[typeof(TUI)] = ui;
        }
    }

    public void SetPrefabUI(Type classType, UIController ui)
    {
        if (_allUI.ContainsKey(classType))
        {
            _allUI[classType] = ui;
        }
    }

    public bool GetPrefabUI(Type type, out UIController ui)
    {
        return _allUI.TryGetValue(type, out ui);
    }

    /// <summary>
    /// Returns the controller for TUI and creates it on first use, or logs an error and returns
    /// null when TUI is not registered. A new controller lives on an inactive GameObject named
    /// after the type, with a RectTransform, and gets its registry index and sort layer.
    /// </summary>
    public static TUI Class<TUI>() where TUI : UIController
    {
        UIController ui;

        if (!Instance.GetPrefabUI<TUI>(out ui))
        {
            Debug.LogError(string.Format("使用者介面沒有註冊型別：{0}", typeof(TUI).Name));
            return null;
        }

        if (ui == null)
        {
            int sortOrder;
            Instance._sortOrders.TryGetValue(typeof(TUI), out sortOrder);
            int index = Array.IndexOf(GameRegistry.UI, typeof(TUI));
            Type type = (index < 0) ? null : GameRegistry.UI[index];

            // A type that passed the registration check is in GameRegistry.UI, so index is not
            // negative and type is set here.
            GameObject go = new GameObject(type.Name, new Type[] { typeof(RectTransform) });
            // Created inactive; LoadPrefab activates it once the prefab arrives.
            go.SetActive(false);

            ui = go.AddComponent<TUI>();
            ui.TypeIndex = index;
            ui.OrderIndex = sortOrder;

            Instance.SetPrefabUI<TUI>(ui);
        }

        return ui as TUI;
    }

    public void HideAllUI()
    {
        foreach (UIController ui in _allUI.Values)
        {
            if (ui)
            {
                // These names are GameObject names, which Class sets to the type name, so the
                // CommonUI and MessageUI screens keep their visibility.
                if (ui.name != "CommonUI" && ui.name != "MessageUI")
                {
                    ui.Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// True only once the controller has been created; a registered type that is not yet built
    /// returns false.
    /// </summary>
    public static bool Exist<TUI>() where TUI : UIController
    {
        UIController ui;

        Instance.GetPrefabUI<TUI>(out ui);

        return (ui != null);
    }

    public static bool Exist(string uiName)
    {
        // An unresolvable or unregistered name makes the lookup throw, and the method then returns
        // false.
        try
        {
            UIController ui = Instance._allUI[Type.GetType(uiName)];
            return ui != null;
        }
        catch
        {

        }

        return false;
    }

    /// <summary>
    /// Queues a created controller for destruction; ClearGarbage runs on the next Update unless
    /// CancelUnload removes the type first.
    /// </summary>
    public void Unload(Type type)
    {
        if (type == null)
        {
            return;
        }

        UIController ui;
        if (GetPrefabUI(type, out ui) && (ui != null))
        {
            _Garbage.Add(type);
            DestroyGarbage = ClearGarbage;
        }
    }

    public void CancelUnload(Type type)
    {
        if (_Garbage.Contains(type))
        {
            _Garbage.Remove(type);

            // DestroyGarbage is cleared only when the queue empties, so other queued types are
            // still destroyed.
            if (_Garbage.Count <= 0)
            {
                DestroyGarbage = null;
            }
        }
    }

    /// <summary>
    /// Walks the queue backwards so RemoveAt(i) does not shift unvisited entries. Each controller
    /// that still exists has its bundle unloaded, its slot reset to null and its GameObject
    /// destroyed, so a later Class call builds a new one that loads the bundle again.
    /// </summary>
    public void ClearGarbage()
    {
        for (int i = _Garbage.Count - 1; i >= 0; i--)
        {
            Type type = _Garbage[i];
            UIController ui;
            if (GetPrefabUI(type, out ui) && (ui != null))
            {
                AssetBundleReader loader = _allLoader[type];

                if (loader != null)
                {
                    loader.UnloadAssetBundles();
                    _allLoader[type] = null;
                }

                _allUI[type] = null;
                DestroyImmediate(ui.gameObject, true);
                ui = null;
            }

            _Garbage.RemoveAt(i);
        }

        DestroyGarbage = null;

        // Releases prefab bundles that have no remaining slots, then unused engine assets, then
        // managed memory.
        PrefabManager.Instance.UnloadUnusedAssets();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    // ---------------------------------------------------------------------------
    private void RETURN_TAG_GUI(Type findType, GameObject assetPrefab)
    {
        // Runs the image manager's unused-asset cleanup before each UI prefab is delivered.
        CommonObject<ImageManager>.Object.UnloadUnusedAssets();

        int index = Array.IndexOf(GameRegistry.UI, findType);

        if (index < 0)
        {
            Debug.LogError(string.Format("找不到註冊的UI型別：{0}", findType.Name));
            return;
        }

        UIController ui;

        // A controller that already holds a clone is not given a second one, and without a created
        // controller the prefab goes unused.
        if (GetPrefabUI(findType, out ui) && (ui != null))
        {
            if (ui.HasPrefabObject)
            {
                Debug.LogError(string.Format("重複載入UI：{0}", findType.Name));
                return;
            }

            DateTime now = DateTime.Now;
            DateTime requestTime = _loadTimes[index];
            TimeSpan loadTime = now - requestTime;

            ui.LoadPrefab(assetPrefab);
        }
    }

    // ---------------------------------------------------------------------------
    public static UIStation Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        Init();
    }

    void Init()
    {
        // Every registered type gets a null controller and loader up front, so lookups on
        // registered types find a key; a type listed twice is registered once.
        _allUI = new Dictionary<System.Type, UIController>(GameRegistry.UI.Length);
        _Garbage = new List<Type>(GameRegistry.UI.Length);
        _loadTimes = new DateTime[GameRegistry.UI.Length];

        foreach (Type type in GameRegistry.UI)
        {
            if (_allUI.ContainsKey(type))
            {
                continue;
            }

            _allUI.Add(type, null);
            _allLoader.Add(type, null);
        }

        // 初始化 ＵＩ 的顯示順序設定
        _sortOrders = new Dictionary<Type, int>();

        // A type's sort order is the index of the first UI_SortOrder group that lists it. Null
        // entries and typeof(Nullable) are skipped, and later duplicates are logged and ignored.
        for (int i = 0; i < GameRegistry.UI_SortOrder.Length; i++)
        {
            Type[] uiTypes = GameRegistry.UI_SortOrder[i].UI;

            if (uiTypes == null)
            {
                continue;
            }

            foreach (Type type in uiTypes)
            {
                if (type == null || type == typeof(Nullable))
                {
                    continue;
                }

                if (_sortOrders.ContainsKey(type))
                {
                    Debug.LogError("ＵＩ設定的顯示順序重複：" + type.FullName);
                    continue;
                }

                _sortOrders.Add(type, i);
            }
        }
    }

    /// <summary>
    /// True when every created controller is named CommonUI, MessageUI or MainUI, or is a LoadingUI
    /// that is not visible; any other created controller makes it false, whatever its visibility.
    /// </summary>
    public bool AtMainUI()
    {
        foreach (UIController ui in _allUI.Values)
        {
            if (!ui)
            {
                continue;
            }

            if (ui.name != "CommonUI" && ui.name != "MessageUI" && ui.name != "MainUI" && ui.name != "MessageUI")
            {
                if (ui.name == "LoadingUI" && !ui.Visible)
                {
                    continue;
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Auto-unload ticks run before DestroyGarbage, so a controller queued during this frame's tick
    /// is destroyed in the same frame.
    /// </summary>
    private void Update()
    {
        foreach (UIController ui in _allUI.Values)
        {
            // 檢查開啟以上UI，並嘗試進行自動卸除動作
            if (ui)
            {
                if (ui.UpdateAutoUnload != null)
                {
                    ui.UpdateAutoUnload();
                }
            }
        }

        if (DestroyGarbage != null)
        {
            DestroyGarbage();
        }
    }

    /// <summary>
    /// Pending garbage is destroyed before the station drops its table and its singleton reference.
    /// </summary>
    void OnDestroy()
    {
        if (DestroyGarbage != null)
        {
            DestroyGarbage();
        }

        _allUI = null;
        Instance = null;
    }

    /// <summary>
    /// Destroys every created controller's GameObject and empties the table, removing the
    /// registered type keys as well.
    /// </summary>
    private void ClearAll()
    {
        if (_allUI != null)
        {
            foreach (UIController ui in _allUI.Values)
            {
                if (ui != null)
                {
                    DestroyImmediate(ui.gameObject, true);
                }
            }

            _allUI.Clear();
        }
    }

    public void CloseAll()
    {

    }
}
