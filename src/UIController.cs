/*
 * Base for a UI screen whose visuals come from a prefab loaded on demand. Show marks the screen
 * visible and, if it is not ready, asks UIStation to load it. UIStation later calls LoadPrefab,
 * which instantiates the prefab under this object, places this object on a layer and runs the
 * subclass hooks before applying the recorded visibility. Hiding with AutoUnload on records a time
 * and sets UpdateAutoUnload, which UIStation's Update calls each frame; once the wait passes, the
 * object is deactivated and its type queued for destruction, and showing it again first cancels
 * that entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;

public class UIController : MonoBehaviour
{
    GameObject _clonePrefab;
    bool _Visible;
    /// <summary>
    /// _IsLoading is set while the bundle request is pending and cleared when LoadPrefab runs;
    /// _IsReady becomes true only after Create returns without throwing.
    /// </summary>
    bool _IsLoading;
    bool _IsLoaded;
    bool _IsReady;
    /// <summary>
    /// 用來呼叫外部事件
    /// </summary>
    public UIEvent EventHandler;

    protected virtual void Create() { }
    protected virtual void OnBackPressed() { MessageDialog.ShowQuit(); }

    /// <summary>
    /// TypeIndex is this type's position in the registry and OrderIndex its sort layer.
    /// UIStation.Class sets both, and LoadPrefab uses them for depth and the parent layer.
    /// </summary>
    public int TypeIndex { private get; set; }
    public int OrderIndex { private get; set; }

    private bool _alwaysUnload = false;
    private bool _autoUnload = true;

    public bool AutoUnload
    {
        get { return _autoUnload; }
        set { _autoUnload = value; }
    }
    public bool AlwaysUnload
    {
        get { return _alwaysUnload; }
        set { _alwaysUnload = value; }
    }

    /// <summary>
    /// AutoUnlodForm sets this while an unload is pending and clears it when auto unload is off or
    /// the screen is visible; UIStation.Update invokes it each frame.
    /// </summary>
    public Action UpdateAutoUnload;

    public const float AUTO_UNLOAD_WAIT_SECOND = 0;             // 等待自動解除時間，為0則代表立即解除
    private float _timeAutoUnload;                              // 紀錄等待卸除遊戲物件的時間點

    protected virtual void OnDestroy()
    {
        _clonePrefab = null;
        EventHandler.OnShowForm = null;
        EventHandler.OnHideForm = null;
    }

    public bool HasPrefabObject
    {
        get { return _clonePrefab != null; }
    }

    public bool Visible
    {
        get { return _Visible; }
        set
        {
            // Assigning the current value does nothing, so Show and Hide run only on an actual
            // change; calling them directly has no such guard.
            if(_Visible == value)
            {
                return;
            }

            if(value)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    protected bool IsLoading
    {
        get { return _IsLoading; }
    }

    protected bool IsLoaded
    {
        get { return _IsLoaded; }
    }

    public bool IsReady
    {
        get
        {
            // Reading IsReady has a side effect: when the screen is not ready, it starts loading,
            // so polling it is enough to trigger the load.
            if(_IsReady == false)
            {
                Load();
            }

            return _IsReady;
        }
    }

    protected GameObject PrefabObject
    {
        get { return _clonePrefab; }
        set { _clonePrefab = value; }
    }

    private void Load()
    {
        // A pending load or an existing prefab object skips the request, so repeated Show calls
        // before the bundle arrives ask UIStation only once.
        if (_IsReady == false && _IsLoaded == false && _IsLoading == false && HasPrefabObject == false)
        {
            _IsLoading = true;

            UIStation.Instance.LoadDependencies(GetType());
        }
    }

    public void Unload()
    {
        // 如果已被卸除則不重複執行，以避免覆蓋記錄的剩餘時間
        if (gameObject.activeSelf == false)
        {
            return;
        }

        // Deactivating the root both hides the screen and marks it as queued; CancelUnload checks
        // activeSelf to tell whether there is anything to cancel.
        gameObject.SetActive(false);

        UIStation.Instance.Unload(GetType());
    }

    private void CancelUnload()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);

        UIStation.Instance.CancelUnload(GetType());
    }

    public virtual void Show()
    {
        ShowForm();
    }

    public void Show(Action action)
    {
        EventHandler.OnShowForm = action;
        Show();
    }

    public virtual void Hide()
    {
        HideForm();
    }

    public void Hide(Action action)
    {
        EventHandler.OnHideForm = action;
        Hide();
    }

    public void Toggle()
    {
        if (_Visible)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    private void ShowForm()
    {
        _Visible = true;

        // Before the prefab is ready, Show only records the intent; LoadPrefab reads _Visible and
        // calls Show again once creation succeeds.
        if (_IsReady == false)
        {
            Load();
            return;
        }

        _clonePrefab.SetActive(_Visible);

        if (EventHandler.OnShowForm != null)
        {
            EventHandler.OnShowForm();
        }

        AutoUnlodForm();
    }

    private void HideForm()
    {
        _Visible = false;

        // Hiding before the prefab exists only clears the flag, so a screen hidden while loading
        // comes up hidden.
        if (_clonePrefab == null)
        {
            return;
        }

        _clonePrefab.SetActive(_Visible);

        if (EventHandler.OnHideForm != null)
        {
            EventHandler.OnHideForm();
        }

        AutoUnlodForm();
    }

    /// <summary>
    /// Runs from Show and Hide, then each frame through UpdateAutoUnload. For example, a hide at
    /// realtime 12.0 stores 12.0; the next frame sees a time at or past 12.0 and unloads, so the
    /// stored time is itself the deadline and the unload comes one frame after hiding.
    /// </summary>
    private void AutoUnlodForm()
    {
        // 取消自動解除，或開啟中直接取消解除
        if (AutoUnload == false || _Visible)
        {
            _timeAutoUnload = 0;
            UpdateAutoUnload = null;
            CancelUnload();

            return;
        }

        // 尚未取得時間
        if (_timeAutoUnload <= 0)
        {
            // 紀錄開始取得時間
            _timeAutoUnload = Time.realtimeSinceStartup;

            UpdateAutoUnload = AutoUnlodForm;
        }
        // 已達到指定等待時間
        else if (Time.realtimeSinceStartup >= _timeAutoUnload)
        {
            _timeAutoUnload = 0;

            Unload();
        }
    }

    /// <summary>
    /// 載入UI物件
    /// </summary>
    public void LoadPrefab(GameObject prefab)
    {
        _IsLoading = false;

        if (prefab == null)
        {
            CommonFunction.DebugError("LoadPrefab fail : (Ogj == null)");
            return;
        }

        _clonePrefab = UnityObject.Instantiate(prefab) as GameObject;

        SetPrefabObjectTransformProperty();

        // UI層級控制
        transform.localPosition = new Vector3(0, 0, 100000 + TypeIndex * -2000);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        // Depth is 100000 minus 2000 per registry index, so TypeIndex 3 gives z 94000. Passing
        // false to SetParent keeps these local values under the chosen layer of the first
        // hierarchy.
        transform.SetParent(UGUI.Hierarchies[0].layers[OrderIndex].transform, false);

        // 父物件設定全螢幕錨點
        RectTransform pr = gameObject.GetComponent<RectTransform>();
        pr.anchorMin = Vector2.zero;
        pr.anchorMax = Vector2.one;
        pr.sizeDelta = Vector2.zero;

        gameObject.SetActive(true);

        // 設定子物件錨點
        RectTransform rt = _clonePrefab.GetComponent<RectTransform>();
        // The clone's anchors, size and position are copied from the prefab's RectTransform, so
        // the layout under this object matches the asset.
        if (rt)
        {
            RectTransform prefabRect = prefab.GetComponent<RectTransform>();
            rt.anchorMin = prefabRect.anchorMin;
            rt.anchorMax = prefabRect.anchorMax;
            rt.sizeDelta = prefabRect.sizeDelta;
            rt.anchoredPosition = prefabRect.anchoredPosition;
        }

        // 一般介面
        IUIPrefab interfacePrefab = this as IUIPrefab;

        // Subclasses opt in by implementing IUIPrefab, which receives the GameObjects under the
        // clone, or ICInterface, which gets InitComplete; both run before Create.
        if (interfacePrefab != null)
        {
            // 抓出 Prefab 物件下所有的 UnityGameObject 類別物件
            GameObject[] objects = CommonUnity.GetAllGameObject(_clonePrefab);
            interfacePrefab.Attach(objects);
        }

        // 遊戲內介面
        ICInterface gameInterface = this as ICInterface;

        if (gameInterface != null)
        {
            gameInterface.InitComplete();
        }

        // 創建UI完成
        try
        {
            // If Create throws, the error is logged and the screen stays not ready with its clone
            // in place; because HasPrefabObject is then true, Load will not request it again.
            Create();

            _IsReady = true;
        }
        catch (Exception e)
        {
            CommonFunction.DebugError(
                string.Format("介面建立失敗! {0}, {1}",
                e.Message,
                e.StackTrace)
                );
            return;
        }

        // 顯示與否的設定
        if (_Visible)
        {
            // Replays the visibility recorded while loading; both paths go through AutoUnlodForm,
            // so a visible screen cancels any pending unload.
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void SetPrefabObjectTransformProperty()
    {
        // Parenting keeps the world pose, so the local values are reset afterwards to put the
        // clone at the root's origin with unit scale.
        _clonePrefab.transform.SetParent(gameObject.transform);
        _clonePrefab.transform.localPosition = Vector3.zero;
        _clonePrefab.transform.localEulerAngles = Vector3.zero;
        _clonePrefab.transform.localScale = Vector3.one;
    }

    protected T Component<T>(GameObject go) where T : Component
    {
        if(go)
        {
            return go.GetComponent<T>();
        }

        return null;
    }

    /// <summary>
    /// Unlike Component, this returns an existing component or adds one, so the result is null only
    /// when go is missing.
    /// </summary>
    protected T MonoBehaviour<T>(GameObject go) where T : MonoBehaviour
    {
        if(go)
        {
            T mb = go.GetComponent<T>();

            if(!mb)
            {
                mb = go.AddComponent<T>();
            }

            return mb;
        }

        return null;
    }

    /// <summary>
    /// 立刻恢復介面狀態
    /// </summary>
    protected void Recovery()
    {
        // Reactivates the clone directly, without changing _Visible or the auto-unload timer.
        _clonePrefab.SetActive(true);
    }
}
