/*
 * Runs the startup file update. DownloadFile can first unpack bundled zip chunks, then queues
 * Config.xml on a Downloader; each finished download returns through DownloadCallback, which
 * dispatches on the path and queues follow-ups: Config.xml leads to a forced app update, to
 * UpdateList.xml or straight to the pending files, and the list queues GameIP.xml plus every file
 * still in GameLaunchTask's current update package. Each saved file is dropped from that package,
 * which is rewritten to persistent storage. When the last queued download reports, EndDownloadWork
 * finishes and sets IsDone, unless a forced app update was raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

public class ResourceDownloader : MonoBehaviour
{
	public static ResourceDownloader Instance { get; private set; }

	public bool IsDone //是否下載完成或中止
	{ 
		get { return _IsDone; }
	}

	private bool _IsDone;
	/// <summary>
	/// Set by HintUpdateApp; once set, the last download no longer starts EndDownloadWork, so
	/// IsDone stays false.
	/// </summary>
	private bool _IsForceUpdateApp; //強制更新
	private Downloader _downloader = new Downloader();

	private const string FILE_FORMAT_VERSION = "1";
	private const string PLAYER_PREF_DOWNLOAD_SECOND_PACK = "FTP_DOWNALOD_SECOND_PACK";
	/// <summary>
	/// Last message written per key, used to skip writing the same message twice in a row.
	/// </summary>
	private Dictionary<string, string> _debugLogs = new Dictionary<string, string>();

	private FileUpdate _loadingModel = CommonObject<FileUpdate>.Object;

	void Awake()
	{
		Instance = this;

		_downloader.OnCallback = DownloadCallback;
	}

	/// <summary>
	/// 啟動下載項目
	/// </summary>
	public void StartDownloadFile()
	{
		StartCoroutine(DownloadFile());
	}

	/// <summary>
	/// 下載回呼 ( 只在下載過程發生 )
	/// </summary>
	/// <param name="element"></param>
	private void DownloadCallback(DownloadElement element)
	{
		//------------------------------------------
		//變數區域
		//------------------------------------------
		string filePath		= element.filePath;
		byte[] bytes		= element.bytes;
        string fileName     = Path.GetFileNameWithoutExtension(filePath);

		//------------------------------------------
		//流程
		//------------------------------------------
		//下載失敗
		if (element.error != null)
		{
			// A failed attempt stays queued and Downloader resends it, so this only updates the
			// message; the file log is written only while a network is reachable.
			if (Application.internetReachability == NetworkReachability.NotReachable)
				_loadingModel.Text = string.Format("<color=#FA1010>網路無法通信</color>");
			else
			{
                _loadingModel.Text = string.Format("<color=#FA1010>下載失敗</color>\n{0}", fileName);
                WriteDebugLog(fileName, string.Format("[下載失敗][{0}] {1}", fileName, element.error));
			}
			_loadingModel.OnUpdate();

			return;
		}

		_loadingModel.Text = "檔案更新中…";
		_loadingModel.OnUpdate();

		//讀檔路徑
		if (filePath.Equals("Config.xml")) //執行檔參數表 通常下載這個表代表新的包裡有新的執行檔
		{
			// Read before LoadSettings so a bundle version changed by the new config can be
			// detected.
			int assetBundleVersion = AppSettings.AssetBundleVersion;

			RETURN_TAG_CONFIG(filePath, bytes);

			int assetUpdateNumber = AppSettings.AssetUpdateNumber;
			//大版號不同，需強制更新App (需有新App才能讀取遊戲的進出點及程式)
			if (assetBundleVersion != AppSettings.AssetBundleVersion)
			{
				HintUpdateApp();
			}
			//小版號不同，更新檔案列表
			else if(assetUpdateNumber > GameLaunchTask.Instance.CurrentUpdatePackage.UpdateNumber)
			{
				_downloader.AddRequest("UpdateList.xml", AppSettings.AssetUpdateNumber);
			}
            else
            {
                // No newer list: null bytes give an empty list, so only GameIP.xml and the files
                // still pending from earlier runs are queued.
                RETURN_TAG_UPDATE_LIST(filePath, null);
            }
		}
		else if(filePath.Equals("GameIP.xml"))
		{
			// GameIP.xml is parsed as the server list and, if the current package lists it, also
			// saved like any other file.
			RETURN_TAG_GAME_SERVER(filePath, bytes);
			RETURN_TAG_UPDATE_FILE(filePath, bytes);
		}
		else if (filePath.Equals("UpdateList.xml")) //覆蓋更新檔案列表 (handle StreamingAssets/UpdateList.xml 的情況：更新包是舊的)
		{
			RETURN_TAG_UPDATE_LIST(filePath, bytes);
		}
		else
		{
			RETURN_TAG_UPDATE_FILE(filePath, bytes);
		}

		//檔案都下載完了吧
		if (_downloader.Count <= 1)
		{
            // Count still includes this element, which Downloader removes after the callback, so
            // Count 1 means this was the last download. Example: after a Config.xml that forces an
            // app update, Count is 1, yet EndDownloadWork is not started.
            _debugLogs.Clear();
            try
            {
                string outputFilePath = Application.temporaryCachePath + "/output.log";
                if (File.Exists(outputFilePath))
                {
                    File.Delete(outputFilePath);
                }
            }
            catch { }

			if(_IsForceUpdateApp == false)
			{
			    StartCoroutine(EndDownloadWork());
			}
		}
	}


    /// <summary>
    /// Writes a timestamped line to output.log in the temporary cache folder only when the message
    /// for this key differs from the last one; write errors are logged and not rethrown.
    /// </summary>
    private void WriteDebugLog(string logKey, string logMsg)
    {
        string logCache;
        if (_debugLogs.TryGetValue(logKey, out logCache))
        {
            if (string.Compare(logCache, logMsg) == 0)
                return;
            _debugLogs[logKey] = logMsg;
        }
        else
        {
            _debugLogs.Add(logKey, logMsg);
        }

        try
        {
            string outputFilePath = Application.temporaryCachePath + "/output.log";

            logCache = string.Format("[{0}]{1}", DateTime.Now, logMsg);

            if (_debugLogs.Count <= 0)
            {
                File.WriteAllText(outputFilePath, logCache + "\n", Encoding.UTF8);
            }
            else
            {
                File.AppendAllText(outputFilePath, logCache + "\n", Encoding.UTF8);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Write log error : " + ex.Message);
        }

    }

	/// <summary>
	/// 檔案下載結束工作
	/// </summary>
	/// <returns></returns>
	private IEnumerator EndDownloadWork()
	{
		// Without a file server the loading UI is left as is and the update list is not rewritten.
		if (Client.FileIP != null)
		{
			_loadingModel.Progress = 1.0f;
			_loadingModel.OnUpdate();

			yield return new WaitForSeconds(1.0f);

			UIStation.Class<FtpLoadingUI>().Hide();

			WriteDownloadList();
		}

		if (!GlobalDefine.LOAD_EDITOR_ASSET)
		{
			//重新讀取 Manifest
			AssetBundleManager.Instance.ReloadManifest();

			//重新取得圖像資訊
			yield return new WaitForSeconds(0.2f);
			CommonObject<ImageManager>.Object.LoadSpriteData();
		}

		// Callers poll IsDone; this is the only place that sets it to true.
		_IsDone = true;
	}

	/// <summary>
	/// 下載更新檔：更新檔案
	/// </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <param name="bytes">檔案內容</param>
	private void RETURN_TAG_UPDATE_FILE(string filePath, byte[] bytes)
	{
		DownloadBundleInfo info = null;

		BundleListFormat currentPackage = GameLaunchTask.Instance.CurrentUpdatePackage;
		// A path the current package does not list is not saved, but the progress below still
		// updates.
		if (currentPackage.dict.TryGetValue(filePath, out info))
		{
			string saveFilePath = Path.Combine(Application.persistentDataPath, info.FilePath);
			bool saved = true;

			// If the listed path resolves outside persistentDataPath nothing is written, yet saved
			// stays true, so the entry is still dropped from the list.
			if (IsPathInFolder(Application.persistentDataPath, saveFilePath))
			{
				saved = FileWrite(saveFilePath, bytes);
			}
			else
			{
				Debug.LogError(string.Format("檔案路徑不正確：{0}", info.FilePath));
			}

			// Removing the entry and saving at once means a restart will not download files
			// already saved again; a file that failed to save stays listed for the next start.
			if (saved)
			{
				currentPackage.bundles.Remove(info);
				currentPackage.dict.Remove(filePath);

				//安全存檔
				WriteDownloadList();
			}
		}

		// Progress comes from the remaining queue count, which still includes this file, against
		// the Maximum set when the list was read.
		_loadingModel.Progress = 1.0f - _downloader.Count / _loadingModel.Maximum;
		_loadingModel.OnUpdate();
	}

	/// <summary>
	/// Compares normalized absolute paths; the added trailing separator keeps a sibling such as
	/// /data/app2/x from matching the folder /data/app, and the ordinal comparison is
	/// case-sensitive. Any exception during normalization gives false.
	/// </summary>
	private static bool IsPathInFolder(string folderPath, string filePath)
	{
		try
		{
			string fullFolder = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(filePath);
			return fullPath.StartsWith(fullFolder, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// 將檔案存到硬碟
	/// </summary>
	/// <param name="filePath"></param>
	/// <param name="bytes"></param>
	private bool FileWrite(string filePath, byte[] bytes)
	{
		string directoryPath = Path.GetDirectoryName(filePath);

		try
		{
			// Missing directories are created and an existing file is deleted first; any exception
			// is logged and returned as false, so the caller keeps the entry listed.
			Directory.CreateDirectory(directoryPath);
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
            CommonFunction.FileWriteUncompressAllBytes(filePath, bytes);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("檔案儲存失敗：{0}\n錯誤：{1}", filePath, e.Message));
			return false;
		}
	}

	/// <summary>
	/// 提示強制更新App
	/// </summary>
	private void HintUpdateApp()
	{
		R_Message message = null;

        // Finds the message table by comparing type names in the registry, loads it from its
        // LZMA-compressed file and reads entry 172; if the table is missing or decoding fails,
        // message stays null.
        string findCsharpType = typeof(TableField<R_Message>).ToString();
		var strategy = Array.Find(GameRegistry.TableSet, (it) => it.GetType().ToString() == findCsharpType);
		TableField<R_Message> field = strategy as TableField<R_Message>;
		if (field != null)
		{
			string readPath = AssetReader.GetReadPath("dat/" + field.FileName.ToLower());

			byte[] bytes = File.ReadAllBytes(readPath);
			if (CompressProcess.DecodeLzma(ref bytes))
			{
				((ITableLoadStrategy)field).Load(bytes);
				field.TryGetValue(172, out message);
			}
		}

		_IsForceUpdateApp = true;

		_loadingModel.IsAsk	= true;
		_loadingModel.MessageData = message;

		//強制更新，要求去 AppStore 下載，要讓使用者點後才送出動作
		_loadingModel.AskAction = CommonFunction.OpenGameStoreUrl;

		_loadingModel.OnUpdate();
	}

	/// <summary>
	/// 下載更新檔：讀取檔案列表
	/// </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <param name="bytes">檔案內容</param>
	private void RETURN_TAG_UPDATE_LIST(string filePath, byte[] bytes)
	{
		BundleListFormat currentPackage	= GameLaunchTask.Instance.CurrentUpdatePackage;
        BundleListFormat localPackage  = GameLaunchTask.Instance.LocalUpdatePackage;
        // ReadUpdateList returns null only for a wrong header or an unparsable line; null bytes
        // give an empty list.
        BundleListFormat updatePackage = ReadUpdateList(bytes);
		if (updatePackage == null)
		{
			HintUpdateApp();
			return;
		}

        //已經解壓過的檔案直接刪除
        if(GameLaunchTask.Instance.IsUncompressUpdateBundle)
        {
            DownloadBundleInfo local;
            List<DownloadBundleInfo> removeUpdateList = currentPackage.bundles;
            // Drops current entries that the local package does not list, that are no newer than
            // the local package and whose file already exists on disk; walking backwards keeps
            // RemoveAt from skipping items.
            for (int i = removeUpdateList.Count - 1; i >= 0; --i)
            {
                var item = removeUpdateList[i];
                if (!localPackage.dict.TryGetValue(item.FilePath, out local) 
                    && item.UpdateNumber <= localPackage.UpdateNumber
                    && File.Exists(Application.persistentDataPath + "/" + item.FilePath))
                {
                    removeUpdateList.RemoveAt(i);
                    currentPackage.dict.Remove(item.FilePath);
                }
            }
        }

		try
		{
			MergeUpdateList(currentPackage, updatePackage);
		}
		catch (Exception ex)
		{
			Debug.LogError(string.Format("下載的檔案更新檔讀取錯誤：{0}\n{1}", filePath, ex.Message));
			return;
		}

		//下載List有改得再下載GameIP，否則會變成更新無窮迴圈
		_downloader.AddRequest("GameIP.xml");

        bool isSecondDownload = IsDownloadWithSecondPack;
		// Each entry still in the current package is queued with its own update number, which
		// picks its URL form in Downloader.EncodeUrl; paths already queued are skipped.
		foreach (var item in currentPackage.bundles)
		{
            _downloader.AddRequest(item.FilePath, item.UpdateNumber);
		}

		// Count includes the file being handled, still queued, so Maximum counts only the
		// downloads after it. Example: the list file plus GameIP.xml and three files gives Count 5
		// and Maximum 4.
		_loadingModel.Maximum = _downloader.Count - 1;
	}

	/// <summary>
	/// 下載更新檔：讀取設定檔
	/// </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <param name="bytes">檔案內容</param>
	private void RETURN_TAG_CONFIG(string filePath, byte[] bytes)
	{
		if (bytes != null)
		{
			AppSettings.LoadSettings(bytes);
		}
	}

	/// <summary>
	/// 下載更新檔：讀取連線設定檔
	/// </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <param name="bytes">檔案內容</param>
	private void RETURN_TAG_GAME_SERVER(string filePath, byte[] bytes)
	{
		if (bytes != null)
		{
			ConvertJsonToServerList(bytes);
		}
	}

	public void ConvertJsonToServerList(byte[] bytes)
	{
		// The list is cleared first, so a parse error keeps only the servers read before it;
		// servers with private addresses are left out.
		GameLaunchTask.Instance.GameServerList.Clear();

		try
		{
			JsonData file = TCommon.LoadJson(bytes);
			for (int i = 0; i < file.Count; i++)
			{
				GameServerData server = new GameServerData();
				server.Name = (string)file[i]["name"];
				server.IP = (string)file[i]["IP"];

                if (TCommon.IsPrivateIP(server.IP))
                {
                    continue;
                }

				GameLaunchTask.Instance.GameServerList.Add(server);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("遊戲伺服器清單讀取錯誤：" + ex.Message);
		}
	}

	/// <summary>
	/// 轉換檔案路徑成 Dictionary
	/// </summary>
	/// <param name="sourceList"></param>
    public static BundleListFormat ConvertUpdateList(BundleListFormat sourceList)
	{
		// Rebuilds dict from bundles, keeping the first entry for a repeated path; null is
		// returned unchanged.
		if (sourceList == null)
		{
			return sourceList;
		}

		Dictionary<string, DownloadBundleInfo> dict = new Dictionary<string, DownloadBundleInfo>(sourceList.bundles.Count);
		foreach (var item in sourceList.bundles)
		{
			string filePath = item.FilePath;
			if (!dict.ContainsKey(filePath))
			{
				dict.Add(filePath, item);
			}
		}
		sourceList.dict = dict;

		return sourceList;
	}

	/// <summary>
	/// 合併客戶端與已下載的檔案列表，過濾掉較新的檔案
	/// </summary>
	/// <param name="currentUpdatePackage">客戶端檔案列表</param>
	/// <param name="ftpUpdatePackage">已下載的檔案列表</param>
	public void MergeUpdateList(BundleListFormat currentUpdatePackage, BundleListFormat ftpUpdatePackage)
	{
		// Only entries newer than the current package's number count: a known path takes the new
		// number in place, a new path is added by reference. Example: with current number 100500,
		// a?100400 is skipped and b?100600 updates b; the package number then rises to the
		// downloaded list's number if that is larger.
		List<DownloadBundleInfo> list = ftpUpdatePackage.bundles;
		for (int i = 0; i < list.Count; i++)
		{
			//略過相同時間的檔案
            if (currentUpdatePackage.UpdateNumber >= list[i].UpdateNumber)
			{
				continue;
			}

			string filePath = list[i].FilePath;
			DownloadBundleInfo info;
			if (currentUpdatePackage.dict.TryGetValue(filePath, out info))
			{
				info.UpdateNumber = list[i].UpdateNumber;
			}
			else
			{
				currentUpdatePackage.bundles.Add(list[i]);
				currentUpdatePackage.dict.Add(filePath, list[i]);
			}
		}

		//更新時間
        if (ftpUpdatePackage.UpdateNumber > currentUpdatePackage.UpdateNumber)
		{
			currentUpdatePackage.UpdateNumber = ftpUpdatePackage.UpdateNumber;
		}
	}

	private void WriteDownloadList()
	{
		// Rewrites UpdateList.xml in persistent storage from the current package, so pending
		// entries survive a restart.
		string path = Application.persistentDataPath;
		CFile.CreateDirectory(path);

		string filePath = Path.Combine(path, "UpdateList.xml");
		SaveUpdateList(GameLaunchTask.Instance.CurrentUpdatePackage, filePath);
	}

	/// <summary>
	/// 播放進度動畫與下載檔案
	/// </summary>
	/// <returns></returns>
	private IEnumerator DownloadFile()
	{
        //解壓縮UpdateBundle
        if (Application.isMobilePlatform)
        {
            // Unpacking needs the bundle list, so this waits for it frame by frame.
            while(!GameLaunchTask.Instance.IsBundleListReady)
            {
                yield return null;
            }

            yield return StartCoroutine(UncompressUpdateBundle("File-1"));
        }

        // Without the FTP flag or a file server no download runs and the end work starts at once.
        if (GlobalDefine.LOAD_FTP == false || Client.FileIP == null)
        {
            StartCoroutine(EndDownloadWork());
            yield break;
        }

		UIStation.Class<FtpLoadingUI>().Show();
		_loadingModel.Text = "檔案更新中…";
		_loadingModel.Progress = 0.0f;
		_loadingModel.OnUpdate();

		// Config.xml starts the callback chain; DownloadProcess is not awaited, so completion is
		// signalled only through the callback and IsDone.
		_downloader.AddRequest("Config.xml");

		StartCoroutine(_downloader.DownloadProcess());
    }

    /// <summary>
    /// 解壓縮Zip的UpdateBundle
    /// </summary>
    /// <returns></returns>
    private IEnumerator UncompressUpdateBundle(string zipName)
    {
        // Returns without unpacking when unpacking is off or when zipName has no chunk counts.
        if(!GameLaunchTask.Instance.IsUncompressUpdateBundle)
        {
            yield break;
        }


        UIStation.Class<FtpLoadingUI>().Show();
        _loadingModel.Text = "檔案檢查中，請稍等~";
        _loadingModel.OnUpdate();

        List<int> fileCounts;
        if(!GameLaunchTask.Instance.ZipBundleData.TryGetValue(zipName, out fileCounts))
        {
            yield break;
        }

        int allProgress = 0;
        int allMaxProgress = 0;
        foreach (var count in fileCounts) allMaxProgress += count;

        var fileName = Path.GetFileNameWithoutExtension(zipName);
        var fileExt = Path.GetExtension(zipName);

        for(int i=0;i<fileCounts.Count; ++i)
        {
            // Chunk names append a two-digit index: File-1 has no extension, so its chunks are
            // File-100, File-101 and so on.
            string filePath = fileName + i.ToString("00") + fileExt;

            string url = TCommon.GetStreamingAssetPath(filePath);

            WWW loader = new WWW(url);

            yield return loader;
            
            // A chunk that fails to load is logged and skipped; its entries never count, so
            // progress then ends below 1.
            if (loader.error != null)
            {
                Debug.LogError(string.Format("壓縮檔載入失敗：{0}  訊息={1}", filePath, loader.error));
            }
            else
            {
                int fileProgress = 0;
                int fileMaxProgress = fileCounts[i];

                // Progress counts entries across all chunks against the sum of the expected
                // counts, yielding a frame after each entry.
                foreach (var entryName in CompressProcess.Decompress(loader.bytes, Application.persistentDataPath))
                {
                    fileProgress++;
                    allProgress++;

                    _loadingModel.Progress = (float)allProgress / (float)allMaxProgress;
                    _loadingModel.OnUpdate();

                    yield return 0;
                }
            }
            loader.Dispose();
        }

        GameLaunchTask.Instance.SaveUpdateList();

        yield return new WaitForSeconds(1.0f);
    }

	/// <summary>
	/// 讀取檔案更新列表
	/// </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <returns></returns>
	public static BundleListFormat ReadUpdateList(string filePath)
	{
		// A missing file gives null bytes and so an empty list.
		byte[] bytes = null;

		if (CFile.Exists(filePath))
		{
			bytes = CFile.ReadAllBytes(filePath);
		}

		return ReadUpdateList(bytes);
	}

	/// <summary>
	/// 讀取檔案更新列表
	/// </summary>
	/// <param name="bytes">檔案字串</param>
	/// <returns></returns>
	public static BundleListFormat ReadUpdateList(byte[] bytes)
	{
        // Layout: the header fileFormatVersion: 1, then the update number, then one path?number
        // line per entry. Null bytes or empty content give an empty list with number 0; a wrong
        // header or any parse failure gives null. Example: header, 100500, a.ab?100600 gives
        // number 100500 and one entry.
        BundleListFormat bundleInfoList = new BundleListFormat();
		if (bytes == null)
		{
			return bundleInfoList;
		}

		List<string> lines = new List<string>();

		using (MemoryStream memory = new MemoryStream(bytes))
		{
			// Detecting the byte order mark lets the BOM that SaveUpdateList's UTF-8 writer emits
			// be skipped before the header is compared.
			using (StreamReader sr = new StreamReader(memory, Encoding.UTF8, true))
			{
				while (!sr.EndOfStream)
				{
					lines.Add(sr.ReadLine());
				}
			}
		}

		if (lines.Count > 0)
		{
            try
            {

			    string version = string.Format("fileFormatVersion: {0}", FILE_FORMAT_VERSION);
			    if (!version.Equals(lines[0]))
			    {
				    return null;
			    }

                // A file with only the header, or a non-numeric number line, throws here and
                // returns null through the catch.
                bundleInfoList.UpdateNumber = System.Convert.ToInt32(lines[1]);
                bundleInfoList.bundles.Capacity = lines.Count - 2;

			    for (int i = 2; i < lines.Count; i++)
			    {
                    // A line without '?' throws on split[1], turning the whole result into null;
                    // dict is not built here.
                    var split = lines[i].Split('?');

                    DownloadBundleInfo info = new DownloadBundleInfo();
                    info.FilePath = split[0];
                    info.UpdateNumber = System.Convert.ToInt32(split[1]);
                    bundleInfoList.bundles.Add(info);
			    }
            }
            catch
            {
                return null;
            }
        }

        return bundleInfoList;
    }

    /// <summary>
    /// 儲存檔案更新列表
    /// </summary>
    /// <param name="bundleInfoList">檔案列表</param>
    /// <param name="outputFilePath">輸出路徑</param>
    public static void SaveUpdateList(BundleListFormat bundleInfoList, string outputFilePath)
	{
		// File.Create truncates any existing file; each entry is preceded by a newline, giving the
		// line layout ReadUpdateList expects.
		string line;
		using (FileStream fs = File.Create(outputFilePath))
		{
			using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
			{
				string version = string.Format("fileFormatVersion: {0}", FILE_FORMAT_VERSION);
				sw.WriteLine(version);
                sw.Write(bundleInfoList.UpdateNumber.ToString());

                {
                    foreach (var item in bundleInfoList.bundles)
                    {
                        line = string.Format("{0}?{1}", item.FilePath, item.UpdateNumber);
                        sw.WriteLine();
                        sw.Write(line);
                    }
                }

				sw.Flush();
				fs.Flush();
			}
		}
	}

    /// <summary>
    /// 轉換檔案路徑成 Dictionary
    /// </summary>
    /// <param name="sourceList"></param>
    public static BundleListFormat ConvertListToDict(BundleListFormat sourceList)
    {
        // Unlike ConvertUpdateList, a repeated path makes Dictionary.Add throw ArgumentException.
        if (sourceList == null)
        {
            return sourceList;
        }

        Dictionary<string, DownloadBundleInfo> dict = new Dictionary<string, DownloadBundleInfo>(sourceList.bundles.Count);
        foreach (var item in sourceList.bundles)
        {
            dict.Add(item.FilePath, item);
        }
        sourceList.dict = dict;

        return sourceList;
    }

    private bool IsDownloadWithSecondPack
    {
        get
        {
            return PlayerPrefs.GetInt(PLAYER_PREF_DOWNLOAD_SECOND_PACK, 0) != 0;
        }
    }




}
