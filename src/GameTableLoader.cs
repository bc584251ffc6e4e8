/*
 * Reads every table file registered in GameRegistry.TableSet concurrently and passes each file's
 * bytes to that table's Load. RequestLoad shows the loading screen, starts the DATA-stage font
 * load and runs RequestToRead on App.Behaviour. RequestToRead polls one Reader per table each
 * frame. Once all tables load without error, it starts DoReadFinish, which waits for the fonts and
 * a short delay. DoReadFinish then reads preferences, raises OnFinished, initialises IAP, hides
 * the loading screen and sets IsFinished.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>遊戲資料庫</summary>
public class GameTableLoader
{
	public static GameTableLoader Instance
	{
		get
		{
			if (_Instance == null)
				_Instance = new GameTableLoader();
			return _Instance;
		}
	}

	public Action OnFinished;

	private static GameTableLoader _Instance;

    /// <summary>
    /// The finalizer clears the static instance, so the next Instance access creates a new loader.
    /// </summary>
    ~GameTableLoader()
    {
        _Instance = null;
    }




	Loading _loadingObject;

	public void RequestLoad()
	{
		_IsFinished = false;
		this._loadingObject = CommonObject<Loading>.Object;
		this._loadingObject.Show(LoadingKind.ReadData, true);
		if (!GlobalDefine.LOAD_EDITOR_ASSET)
		{
			FontStation.Instance.LoadFont(LoadingStage.DATA);
		}
		App.Behaviour.StartCoroutine(RequestToRead());
	}

	IEnumerator RequestToRead()
	{
		DateTime startTime = System.DateTime.Now;

		List<ITableLoadStrategy> requestTables = new List<ITableLoadStrategy>();
		List<Reader> loaders = new List<Reader>();
		for (int i = 0; i < GameRegistry.TableSet.Length; i++)
		{
			ITableLoadStrategy table = GameRegistry.TableSet[i];
			if (table == null || string.IsNullOrEmpty(table.FileName))//檔名不存在會swsitch error
				continue;

			string filePath;
			if (GlobalDefine.LOAD_EDITOR_ASSET)
			{
				// Takes only the first two characters of Application.dataPath; for
				// "C:/Game/Assets" and table Item the path is "C:Assets/_Asset/Dat/Item.dat".
				filePath = Application.dataPath.Substring(0, 2) + "Assets/_Asset/Dat/" + table.FileName + ".dat";
			}
			else
			{
				// Built data is read from persistent storage under dat/, with a lower-cased file
				// name and no extension.
				filePath = AssetReader.GetReadPath("dat/" + table.FileName.ToLower());
			}

			requestTables.Add(table);
			Reader loader = new Reader(filePath);
			loaders.Add(loader);
		}
		int progress = 0;
		int total = requestTables.Count;
		float lastTime = Time.realtimeSinceStartup;

		while (loaders.Count > 0)
		{
			yield return null;

			for (int i = 0; i < loaders.Count; i++)
			{
				Reader loader = loaders[i];
				if (!loader.isDone)
					continue;

				// requestTables and loaders are added and removed at the same index, so they stay
				// paired.
				ITableLoadStrategy table = requestTables[i];

				if (loader.error != null)
				{
					Debug.LogError(string.Format("資料檔載入錯誤：{0}\n{1}", table.FileName, loader.error));
				}
				else
				{
					try
					{
						table.Load(loader.bytes);

						// progress counts tables whose Load call did not throw, whatever bool it
						// returned.
						++progress;
					}
					catch (Exception e)
					{
						Debug.LogError(string.Format("資料檔讀取錯誤：{0}\n{1}\n{2}", table.FileName, e.Message, e.StackTrace));
					}
				}

				// Each finished reader is disposed and removed together with its table, and i--
				// revisits the element that shifted into this slot.
				loader.Dispose();
				loaders.RemoveAt(i);
				requestTables.RemoveAt(i);
				i--;
			}
		}

		// A read error or an exception from Load leaves progress below total, and DoReadFinish is
		// then not started.
		if (progress == total)
		{
			System.DateTime endTime = System.DateTime.Now;
			GameLaunchTask.Instance.StartCoroutine(DoReadFinish());
		}
	}

	private bool _IsFinished;
	public bool IsFinished { get { return _IsFinished; } }


	IEnumerator DoReadFinish()
	{
		if (!GlobalDefine.LOAD_EDITOR_ASSET)
		{
			while (!FontStation.Instance.CheckReady(LoadingStage.DATA))
				yield return null;
		}

		yield return new WaitForSeconds(0.8f);

		SetPreference.Self.GetPrefs();

		if (this.OnFinished != null)
			this.OnFinished();

		IAP.Init();

		this._loadingObject.Show(LoadingKind.ReadData, false);
		_IsFinished = true;
	}

    const float LOADING_UPDATE_INTERVAL = 1f;

	/// <summary>
	/// Reads a whole file with a single BeginRead into a buffer sized to the file length; isDone
	/// and error are the fields the coroutine polls.
	/// </summary>
	class Reader
	{
		FileStream _stream;
		IAsyncResult _ar;
		public bool isDone;
		public string error;
		public byte[] bytes;

		public Reader(string filePath)
		{
			try
			{
				this._stream = File.OpenRead(filePath);
				this.bytes = new byte[this._stream.Length];
				this._ar = this._stream.BeginRead(this.bytes, 0, this.bytes.Length, new AsyncCallback(this.ReadCallback), null);
			}
			catch (Exception e)
			{
				// A failure to open the file or start the read marks the reader done at once, so
				// the polling loop still removes it.
				this.error = e.Message;
				this.isDone = true;
				if (this._stream != null)
				{
					this._stream.Dispose();
					this._stream = null;
				}
			}
		}

		/// <summary>
		/// This may run off the main thread; decompression finishes before isDone is set, so the
		/// polling coroutine only sees final bytes. A failed read sets error and still sets isDone.
		/// </summary>
		void ReadCallback(IAsyncResult ar)
		{
			try
			{
				int readLen = this._stream.EndRead(ar);
			}
			catch (Exception e)
			{
				this.error = e.Message;
			}

			this._ar = null;
			this._stream.Dispose();
			this._stream = null;

			if (!GlobalDefine.LOAD_EDITOR_ASSET && AssetBundleSettings.BundleFormat == AssetBundleFormat.Compression)
			{
				CompressProcess.DecodeLzma(ref bytes);
			}
			this.isDone = true;
		}

		public void Dispose()
		{
			// After the callback has run, both fields are already null and nothing happens here;
			// this branch only matters while a read is still pending.
			if (this._ar != null)
			{
				if (this._stream != null)
					this._stream.EndRead(this._ar);
				this._ar = null;
			}
			if (this._stream != null)
			{
				this._stream.Dispose();
				this._stream = null;
			}
		}
	}
}
