/*
 * Downloads queued files over HTTP GET, at most eight at a time, reporting each attempt through
 * OnCallback and resending failures with a raised retry count until they succeed. AddRequest fills
 * the queue; DownloadProcess, run as a coroutine, starts requests, polls them every 0.2 seconds
 * and removes entries that succeed. Started requests occupy the front of the queue, index-aligned
 * with the loader list. Memory is released at the start, after batches of completions and, if
 * anything finished since, at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Downloader
{
    const byte MaxQueue = 8; //最大可下載數

    public Action<DownloadElement> OnCallback;

    /// <summary>
    /// Also true before any request has been added.
    /// </summary>
    public bool IsDone
    {
        get { return _queue.Count <= 0; }
    }

    public int Count
    {
        get { return _queue.Count; }
    }

    /// <summary>
    /// A path leaves this set only after a successful download, so adding it again while it is
    /// pending does nothing.
    /// </summary>
    private HashSet<string> _requests = new HashSet<string>();
    private List<DownloadElement> _queue = new List<DownloadElement>();

    public static IEnumerator UnloadUnusedAssetsAndCollect()
    {
        AsyncOperation unloadUnusedAssetsOperation = Resources.UnloadUnusedAssets();
        while (!unloadUnusedAssetsOperation.isDone)
        {
            yield return null;
        }

        GC.Collect();
        yield return null;
    }

    public IEnumerator DownloadProcess()
    {
        yield return GameLaunchTask.Instance.StartCoroutine(UnloadUnusedAssetsAndCollect());

        DateTime startTime = DateTime.Now;

        List<UnityWebRequest> loaders = new List<UnityWebRequest>(MaxQueue);

        int finishedCount = 0;
        float executeUnloadTime = 0.0f;

        DateTime time = DateTime.Now;
        // Fixed for the whole run at minute resolution; only URLs for entries with bundle version
        // 0 use it.
        string timeSign = string.Format("{0}{1:00}{2:00}{3:00}{4:00}", time.Year, time.Month, time.Day, time.Hour, time.Minute);
        // The queue is re-read on each pass, so requests that OnCallback adds during the run are
        // downloaded in this same run.
        while (_queue.Count > 0)
        {
            //下載新檔案
            if (_queue.Count > loaders.Count && loaders.Count < MaxQueue)
            {
                // One new request starts per pass; the next unstarted entry always sits at index
                // loaders.Count.
                int loadIndex = loaders.Count;
                string filePath = _queue[loadIndex].filePath;

                string url = Client.FileIP + EncodeUrl(_queue[loadIndex], timeSign);

                UnityWebRequest loader = new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
                loader.Send();
                loaders.Add(loader);
            }

            //監控下載狀態
            for (int i = 0; i < loaders.Count; i++)
            {
                UnityWebRequest loader = loaders[i];
                if (loader.isDone)
                {
                    string filePath = _queue[i].filePath;

                    //檔案下載失敗，重新發送
                    if (loader.error != null || loader.downloadHandler.data == null || loader.downloadHandler.data.Length < 0)
                    {
                        if (loader.error != null)
                            Debug.LogError(string.Format("下載發生錯誤：{0}\n{1}", loader.url, loader.error));
                        else
                            Debug.LogError(string.Format("下載發生錯誤：{0}", loader.url));

                        // The failed attempt is still reported, with null bytes, and the entry
                        // stays queued for the retry.
                        _queue[i].bytes = null;
                        _queue[i].error = loader.error;

                        if (OnCallback != null)
                            OnCallback(_queue[i]);

                        loader.Dispose();

                        // Wraps at 100 to fit the two-digit retry field of the URL: 99 becomes 0.
                        ++_queue[i].requestCount;
                        _queue[i].requestCount = (byte)(_queue[i].requestCount % 100);

                        string retryUrl = Client.FileIP + EncodeUrl(_queue[i], timeSign);

                        loader = new UnityWebRequest(retryUrl, "GET", new DownloadHandlerBuffer(), null);
                        loader.Send();

                        loaders[i] = loader;
                    }
                    //下載成功
                    else
                    {
                        _queue[i].bytes = loader.downloadHandler.data;
                        _queue[i].error = loader.error;

                        if (OnCallback != null)
                            OnCallback(_queue[i]);

                        // The path is released after the callback, so the callback cannot re-queue
                        // this same path.
                        _requests.Remove(filePath);

                        // Removing both lists at i keeps them aligned; stepping i back makes this
                        // pass check the element that shifted into slot i.
                        _queue.RemoveAt(i);
                        loaders.RemoveAt(i);
                        --i;

                        loader.Dispose();
                    }//if (error != null)

                    // Failed attempts count too; deltaTime is summed per completion rather than
                    // per frame, so an unload needs eight completions whose summed frame times
                    // reach one second. Started requests keep running during the yield.
                    ++finishedCount;
                    executeUnloadTime += Time.deltaTime;
                    if (finishedCount >= MaxQueue && executeUnloadTime >= 1.0f)
                    {
                        finishedCount = 0;
                        executeUnloadTime = 0.0f;

                        yield return GameLaunchTask.Instance.StartCoroutine(UnloadUnusedAssetsAndCollect());
                    }
                }//if (loader.isDone)
            }//for (int i = 0; i < loaders.Count; i++)

            yield return new WaitForSeconds(0.2f);
        }//while (_queue.Count > 0)

        if (finishedCount != 0)
        {
            yield return GameLaunchTask.Instance.StartCoroutine(UnloadUnusedAssetsAndCollect());
        }

        DateTime endTime = DateTime.Now;
        TimeSpan totalTime = endTime - startTime;
    }

    /// <summary>
    /// Appends the value as 16 hex digits, 255 giving 00000000000000ff, either as the whole query
    /// or, when the path already has one, as parameter t.
    /// </summary>
    public static string EncodeUrl(string filePath, long guid)
    {
        string url = string.Format("{0}-{1}/{2}", "android", AppSettings.AssetBundleVersion, filePath);

        if (filePath.IndexOf('?') < 0)
            return url + string.Format("?{0:x16}", guid);
        else
            return url + string.Format("&t={0:x16}", guid);
    }
    /// <summary>
    /// With app bundle version 1, UpdateNumber 123456 gives android-1/234/path, while UpdateNumber
    /// 0 gives android-1/path with a query of AssetUpdateNumber, the two-digit retry count and
    /// timeSign, so the query differs between retries.
    /// </summary>
    public static string EncodeUrl(DownloadElement item, string timeSign)
    { 
		//------------------------------------------
		//變數區域
		//------------------------------------------
		int bundleVersion	= AppSettings.AssetBundleVersion;
		int bundleMinor		= AppSettings.AssetBuildVersion;

		// An entry from another bundle version gets build folder 0.
		if(bundleVersion == item.AssetBundleVersion)
		{
			bundleMinor = item.AssetBuildVersion;
		}
		else
		{
			bundleMinor = 0;
		}
		//------------------------------------------
		//流程
		//------------------------------------------
		string url;
        if(item.AssetBundleVersion == 0)
        {
            url = string.Format("{0}-{1}/{2}?{3}.{4:00}.{5}", "android", bundleVersion, item.filePath, AppSettings.AssetUpdateNumber, item.requestCount, timeSign);
        }
        else
        {
            url = string.Format("{0}-{1}/{2}/{3}", "android", bundleVersion, bundleMinor, item.filePath);
        }
        return url;
    }

    /// <summary>
    /// Each call appends the current tick count as a 16-digit hex query.
    /// </summary>
    public static string EncodeUploadUrl(string filePath)
    {
        long guid = DateTime.Now.Ticks;
        string url = filePath;
        return url + string.Format("?{0:x16}", guid);
    }

    /// <summary>
    /// Entries from this overload keep UpdateNumber 0, so they use the query-string URL form.
    /// </summary>
    public void AddRequest(string filePath)
    {
        if (_requests.Add(filePath))
        {
            DownloadElement param = new DownloadElement();
            param.filePath = filePath;
            _queue.Add(param);
        }
    }
    public void AddRequest(string filePath, int updateNumber)
    {
        if (_requests.Add(filePath))
        {
            DownloadElement param = new DownloadElement();
            param.filePath = filePath;
            param.UpdateNumber = updateNumber;
            _queue.Add(param);
        }
    }
    /// <summary>
    /// Queues the caller's own object, whose fields the download then fills in place.
    /// </summary>
    public void AddRequest(DownloadElement param)
    {
        if (_requests.Add(param.filePath))
        {
            _queue.Add(param);
        }
    }
}
