/*
 * Runs client startup in order: on wake it calls CFile.DisableBackupFlag, loads settings and
 * starts a coroutine that reads the file-server and game-server lists from Resources, compares the
 * bundled UpdateList.xml with the persistent one, unpacks bundled zip parts when the bundled list
 * is newer, waits for fonts, adds image and audio managers, and finally picks a file server and
 * adds the Client component. Other code reads the loaded lists, packages and flags through
 * Instance. While paused, a worker thread quits the client and kills the process after ten minutes
 * unless the pause ends or Buying is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// 啟動遊戲(Task)
/// </summary>
public sealed class GameLaunchTask : MonoBehaviour {
    /// <summary>
    /// Assigned on every Awake without a check, so a later instance replaces an earlier one.
    /// </summary>
    public static GameLaunchTask Instance { get; private set; }

    /// <summary>
    /// 是否進行壓縮檔解壓縮動作
    /// </summary>
    public bool IsUncompressUpdateBundle { get; private set; }

    /// <summary>
    /// 解析出來的壓縮檔資料
    /// key：壓縮檔名稱
    /// value：各分割壓縮檔中檔案的數量
    /// </summary>
    public Dictionary<string, List<int>> ZipBundleData { get; private set; }

    /// <summary>
    /// 伺服器上最新的 Bundle 清單
    /// </summary>
    public BundleListFormat CurrentUpdatePackage { get; private set; }

    /// <summary>
    /// 本機端的 Bundle 清單
    /// </summary>
    public BundleListFormat LocalUpdatePackage { get; private set; }

    /// <summary>
    /// 清單載入完成
    /// </summary>
    public bool IsBundleListReady { get; private set; }

    /// <summary>
    /// 檔案伺服器
    /// </summary>
    public List<FileServerData> FileServerList;

    /// <summary>
    /// 遊戲伺服器
    /// </summary>
    public List<GameServerData> GameServerList;

    //個人資訊窗呼叫購買時為 true，呼叫結束時設為 false
    private bool _Buying = false;
    /// <summary>
    /// Reads and writes go through Instance, so all components share one flag; while it is true,
    /// pausing starts no quit timer.
    /// </summary>
    public bool Buying {
        set { Instance._Buying = value; }
        get { return Instance._Buying; }
    }

    private bool _AppPause = false;
    public bool AppPause { get { return Instance._AppPause; } }

    private void Awake() {
        Instance = this;

        // 禁止備份
        CFile.DisableBackupFlag();

        //載入主要設定值
        AppSettings.LoadSettingsAtResources();

        // LoadLaunchUI waits for the end of the first frame, reads both server lists, then starts
        // LoadFile, which ends in StartClient.
        StartCoroutine(LoadLaunchUI());
    }

    private void OnDestroy() {
        // Interrupting wakes the sleeping timer thread, which returns without quitting, so
        // destroying this component cancels a pending background quit.
        if (_appBackGroundQuitThread != null) {
            _appBackGroundQuitThread.Interrupt();
            _appBackGroundQuitThread = null;
        }
    }

    public void CloseLaunchUI() {
    }

    /// <summary>
    /// Client.FileIP and Client.PictureIP are assigned here before the Client component is added.
    /// </summary>
    public void StartClient() {
        InitFileServerConfig();

        Client.Instance = gameObject.AddComponent<Client>();
    }

    /// <summary>
    /// Thread for Pause event, because Unity Engine lock the set_timeScale.
    /// </summary>
    private const int MAX_BACKGROUND_TIMER = 600; // 600 seconds = 10 min
    private Thread _appBackGroundQuitThread;
    private void OnApplicationPause(bool pause) {
        _AppPause = pause;
        // Any pending quit timer is interrupted on every pause change (Thread.Abort is not supported
        // on this runtime). Resuming therefore cancels the countdown, and a new pause restarts the
        // full 600 seconds.
        if (_appBackGroundQuitThread != null) {
            _appBackGroundQuitThread.Interrupt();
            _appBackGroundQuitThread = null;
        }

        App.OnApplicationPause(pause);

        if (pause) {
            if (!Buying) {
                _appBackGroundQuitThread = new Thread(RunBackGroundTimer);
                _appBackGroundQuitThread.Start();
            }
        } else {
        }
    }

    void OnApplicationQuit() {
        if (Application.platform == RuntimePlatform.Android) {
        }
    }

    /// <summary>
    /// Runs on a worker thread and sleeps 600 × 1000 = 600000 ms. Interrupting the thread during the
    /// sleep ends it quietly and prevents the quit.
    /// </summary>
    void RunBackGroundTimer() {
        // Kick player after going out 10 minutes from game.
        try { Thread.Sleep(MAX_BACKGROUND_TIMER * 1000); } catch (ThreadInterruptedException) { return; }
        // Reached only after the full sleep: quits the client from this worker thread, then ends
        // the process.
        Client.Instance.Quit();

        // client may be holding db handle.  close it here to prevent
        // process from staying alive after the process completes.
        Process.GetCurrentProcess().Kill();
    }

    IEnumerator LoadFile() {
        // LoadBundleList sets IsUncompressUpdateBundle and both packages before the steps below
        // read them; if a list fails to load they keep their defaults.
        yield return StartCoroutine(LoadBundleList());
        // With LOAD_EDITOR_ASSET set, unpacking, the manifest and font loading are all skipped.
        if (!GlobalDefine.LOAD_EDITOR_ASSET) {
            //解壓縮
            if (IsUncompressUpdateBundle) {
                string url = TCommon.GetStreamingAssetPath("AssetBundle.xml");
                //為求效率，所以要解析壓縮資訊檔
                WWW loader = new WWW(url);
                yield return loader;
                if (loader.error != null) {
                    UnityEngine.Debug.LogError("檔案載入失敗：AssetBundle.xml");
                    loader.Dispose();
                } else {
                    //解析出所有需要解壓縮的檔案與相關資料
                    ZipBundleData = CompressBundle.GetZipBundleData(loader.bytes);
                    loader.Dispose();
                    // Only the zip named File-0 is unpacked, using the part counts parsed from
                    // AssetBundle.xml; if that file fails to load, unpacking is skipped and
                    // startup continues.
                    yield return StartCoroutine(UncompressUpdateBundle("File-0"));
                }
            }
            AssetBundleManager.Instance.LoadInitManifest();

            FontStation.Instance.LoadFont(LoadingStage.APP);
            // Polls once per frame until APP-stage fonts report ready, with no timeout.
            while (!FontStation.Instance.CheckReady(LoadingStage.APP)) {
                yield return 0;
            }
        }

        CommonObject<ImageManager>.Object = CommonUnity.AddChildren<ImageManager>(App.goObjects);
        CommonUnity.AddComponent<AudioClipManager>(App.goObjects);

        StartClient();
    }

    IEnumerator LoadLaunchUI() {
        yield return new WaitForEndOfFrame();
        LoadFileServerList();
        LoadGameServerList();

        // Started rather than yielded, so this coroutine ends while LoadFile keeps running.
        StartCoroutine(LoadFile());
    }

    /// <summary>
    /// 從指定資源 XML 中讀取檔案清單
    /// </summary>
    void LoadFileServerList() {
        List<FileServerData> list = new List<FileServerData>();

        // Resources.Load takes names without extensions, so FileIP.xml becomes FileIP.
        string xmlName = Path.GetFileNameWithoutExtension("FileIP.xml");
        TextAsset asset = Resources.Load(xmlName, typeof(TextAsset)) as TextAsset;
        if (asset == null) {
            UnityEngine.Debug.LogError("資源載入失敗：" + xmlName);
            // Returning here leaves FileServerList unchanged; if it is null, InitFileServerConfig
            // later logs the missing list and returns.
            return;
        }

        try {
            JsonData jdData = TCommon.LoadJson(asset.bytes);
            for (int i = 0; i < jdData.Count; i++) {
                FileServerData data = new FileServerData();

                data.Name = (string)jdData[i]["name"];
                data.IP = (string)jdData[i]["IP"];
                // PicIP falls back to IP when the entry has no PicIP key.
                data.PicIP = jdData[i].Keys.Contains("PicIP") ? (string)jdData[i]["PicIP"] : data.IP;

                if (TCommon.IsPrivateIP(data.IP))
                    continue;

                list.Add(data);
            }
        } catch (Exception e) {
            UnityEngine.Debug.LogError("檔案伺服器清單讀取錯誤：" + e.Message);
        }

        // Outside the editor the loaded asset is destroyed after parsing; in the editor this step
        // does not run, where the same call with allowDestroyingAssets true would delete the
        // project asset.
        if (!Application.isEditor)
            DestroyImmediate(asset, true);

        FileServerList = list;
    }

    /// <summary>
    /// 從指定資源 XML 中讀取遊戲伺服器清單
    /// </summary>
    void LoadGameServerList() {
        string xmlName = Path.GetFileNameWithoutExtension("GameIP.xml");
        TextAsset asset = Resources.Load(xmlName, typeof(TextAsset)) as TextAsset;
        if (asset == null) {
            UnityEngine.Debug.LogError("資源載入失敗：" + xmlName);
            return;
        }
        GameServerList = new List<GameServerData>();
        ResourceDownloader.Instance.ConvertJsonToServerList(asset.bytes);

        if (!Application.isEditor)
            DestroyImmediate(asset, true);
    }

    /// <summary>
    /// 初始化檔案伺服器設定
    /// </summary>
    public void InitFileServerConfig() {
        if (FileServerList == null) {
            UnityEngine.Debug.LogError("沒有檔案伺服器清單");
            return;
        }

        // With LOAD_FTP off or an empty list, the list is cleared and Client.FileIP and PictureIP
        // are left as they were; otherwise the first entry is used.
        if (!GlobalDefine.LOAD_FTP || FileServerList.Count == 0) {
            FileServerList.Clear();
        } else {
            FileServerData data = FileServerList[0];
            Client.FileIP = data.IP;
            Client.PictureIP = data.PicIP;
        }
    }

    /// <summary>
    /// 載入遠端與本機端的清單檔案(如果有)
    /// </summary>
    IEnumerator LoadBundleList() {
        if (!GlobalDefine.LOAD_FTP) { }
        string url = Path.Combine(Application.streamingAssetsPath, "UpdateList.xml");

        WWW[] loader = new WWW[2];

        loader[0] = new WWW(url);
        yield return loader[0];
        // The persistent copy is tried only after the bundled list loads. With no persistent file
        // the local list is passed as null; if it exists but fails to load, ReadBundleList is not
        // called and IsBundleListReady stays false.
        if (loader[0].error == null) {
            string filePath = Path.Combine(Application.persistentDataPath, "UpdateList.xml");
            if (File.Exists(filePath)) {
                url = "file:///" + filePath;
                loader[1] = new WWW(url);
                yield return loader[1];

                if (loader[1].error == null) {
                    ReadBundleList(loader[0].bytes, loader[1].bytes);
                } else {
                    UnityEngine.Debug.LogError("讀取檔案清單失敗：" + url);
                }
            } else {
                ReadBundleList(loader[0].bytes, null);
            }
        } else {
            UnityEngine.Debug.LogError("讀取檔案清單失敗：" + url);
        }

        // Disposes whichever loaders were created; slot 1 stays null when no persistent file was
        // read.
        for (int i = 0; i < loader.Length; i++) {
            if (loader[i] != null) {
                loader[i].Dispose();
                loader[i] = null;
            }
        }
        loader = null;
    }

    /// <summary>
    /// 解壓縮檔案
    /// </summary>
    /// <param name="zipName">壓縮檔的名稱</param>
    public IEnumerator UncompressUpdateBundle(string zipName) {
        List<int> fileCounts;
        // An unknown zip name ends the coroutine without unpacking anything.
        if (!ZipBundleData.TryGetValue(zipName, out fileCounts)) {
            yield break;
        }

        //如果解析成功，由這邊來計算總檔數
        int maxCount = 0;
        foreach (int count in fileCounts) {
            maxCount += count;
        }

        string fileName = Path.GetFileNameWithoutExtension(zipName);
        string fileExt = Path.GetExtension(zipName);
        //進行解壓縮動作
        for (int i = 0; i < fileCounts.Count; i++) {
            // Part names are the base name, a two-digit index and the extension: File-0 has no
            // extension, so its parts are File-000, File-001 and so on.
            string filePath = fileName + i.ToString("00") + fileExt;
            string url = TCommon.GetStreamingAssetPath(filePath);

            WWW loader = new WWW(url);
            yield return loader;
            if (loader.error != null) {
                UnityEngine.Debug.LogError(string.Format("壓縮檔載入失敗：{0}  訊息={1}", filePath, loader.error));
            } else {
                int progress = 0, total = fileCounts[i];
                //因為執行解壓縮動作一次計算，會花掉太多時間，所以每次動作完就等待一次，以得到最大進度進度條
                foreach (String entryName in CompressProcess.Decompress(loader.bytes, Application.persistentDataPath)) {
                    ++progress;
                    yield return 0;
                }
            }
            loader.Dispose();
        }
    }

    /// <summary>
    /// 讀取檔案清單
    /// </summary>
    /// <param name="originalBytes">內建檔案清單資料</param>
    /// <param name="currentBytes">本機端檔案清單資料</param>
    void ReadBundleList(byte[] originalBytes, byte[] currentBytes) {
        BundleListFormat original = ResourceDownloader.ReadUpdateList(originalBytes);
        BundleListFormat current = ResourceDownloader.ReadUpdateList(currentBytes);
        // A null local list becomes an empty BundleListFormat so its UpdateNumber can be compared.
        if (current == null) {
            current = new BundleListFormat();
        }
        //編號較大者優先為服務端檔案清單
        if (original.UpdateNumber > current.UpdateNumber) {
            IsUncompressUpdateBundle = true;

            CurrentUpdatePackage = original;
            LocalUpdatePackage = current;
        } else {
            IsUncompressUpdateBundle = false;

            CurrentUpdatePackage = current;
            LocalUpdatePackage = new BundleListFormat();
        }

        ResourceDownloader.ConvertListToDict(CurrentUpdatePackage);
        ResourceDownloader.ConvertListToDict(LocalUpdatePackage);

        IsBundleListReady = true;
    }

    /// <summary>
    /// 存檔清單檔案
    /// </summary>
    public void SaveUpdateList() {
        // Writes CurrentUpdatePackage to the persistent path that LoadBundleList reads at the next
        // launch, creating the folder first when missing.
        string newFilePath = Path.Combine(Application.persistentDataPath, "UpdateList.xml");
        string folder = Path.GetDirectoryName(newFilePath);
        if (!Directory.Exists(folder)) { //檢查對應位置有沒有資料夾，如無則新增
            Directory.CreateDirectory(folder);
        }

        ResourceDownloader.SaveUpdateList(CurrentUpdatePackage, newFilePath);
    }
}
