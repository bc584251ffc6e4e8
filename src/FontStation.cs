/*
 * Loads font asset bundles for one loading stage through AssetBundleReader and reports when all
 * fonts of that stage are loaded. LoadFont starts a coroutine that queues the matching FontREF
 * entries and creates one reader per entry. The coroutine then polls the readers each frame and
 * stores each finished bundle on its FontREF. CheckReady inspects those stored bundles, and
 * OnDestroy unloads them together with their assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FontStation : MonoBehaviour
{
	public static FontStation Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	FontREF[] fontList = new FontREF[]
		{
		new FontREF("wt014", LoadingStage.APP),
		};

	void OnDestroy()
	{
		foreach(FontREF item in fontList)
		{
			if(item.assetBundle)
				item.assetBundle.Unload(true);
		}
	}

	List<FontREF> _requestFonts = new List<FontREF>();
	List<AssetBundleReader> _loaders = new List<AssetBundleReader>();

	public void LoadFont(LoadingStage loadingStage)
	{
		StartCoroutine(LoadFontProcess(loadingStage));
	}

	public bool CheckReady(LoadingStage loadingStage)
	{
		foreach(FontREF item in fontList)
		{
			// A stage with no listed fonts counts as ready.
			if(item.loadingStage == loadingStage && !item.assetBundle)
				return false;
		}
		return true;
	}

	IEnumerator LoadFontProcess(LoadingStage loadingStage)
	{
		// In editor-asset mode no bundle is loaded; GameTableLoader.DoReadFinish skips CheckReady
		// in that mode.
		if(GlobalDefine.LOAD_EDITOR_ASSET)
			yield break;

		for(int i=0; i<fontList.Length; i++)
		{
			FontREF fontRef = fontList[i];
			if(fontRef.loadingStage == loadingStage)
			{
				this._requestFonts.Add(fontRef);
			}
		}

		for(int i=0; i<this._requestFonts.Count; i++)
		{
			FontREF fontRef = this._requestFonts[i];
			var assetPath = "font/" + fontRef.fontName.ToLower();
			var loader = new AssetBundleReader(assetPath, this);
			this._loaders.Add(loader);
		}
		while(_loaders.Count > 0)
		{
			yield return null;

			for(int i=0; i<this._loaders.Count; i++)
			{
				var loader = this._loaders[i];
				if(!loader.isDone)
					continue;

				// _requestFonts and _loaders are filled in the same order and removed together, so
				// index i pairs a reader with its font; i-- revisits the entry shifted into this
				// slot.
				FontREF fontRef = this._requestFonts[i];
				fontRef.assetBundle = loader.assetBundle;
				this._loaders.RemoveAt(i);
				this._requestFonts.RemoveAt(i);
				i--;
			}
		}
	}

	public class FontREF
	{
		public string fontName;
		public LoadingStage loadingStage;
		public AssetBundle assetBundle;

		public FontREF(string fontName)
		{
			this.fontName = fontName;
		}

		public FontREF(string fontName, LoadingStage loading)
		{
			this.fontName = fontName;
			this.loadingStage = loading;
		}
	}
}
