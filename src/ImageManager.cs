/*
 * Loads pictures into UI Image and RawImage widgets from four sources: asset bundles listed in a
 * sprite index, Youtube thumbnails, Facebook profile photos and player photos from the picture
 * server. Each source has a dictionary of ImageData entries that hold the loaded sprite or texture
 * plus the widgets waiting for it, so one finished load reaches every widget and later requests
 * reuse it. Each Get method first unregisters the widget from its previous entry, then either
 * shows the cached result or registers the widget and starts a coroutine. Web sources each drain
 * one queue with a single coroutine and three tries per picture. Bundle loads share one polling
 * coroutine, and PreparatoryPics callbacks run once its pending set is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class ImageManager : MonoBehaviour
{
    /// <summary>
    /// One cache entry: where to load from (bundle name, URL or ID), the asset name to look up, an
    /// optional size, the result, and the widgets to update. ImageRefs receive sprites and
    /// RawImageRefs receive textures when a load finishes.
    /// </summary>
    public class ImageData
    {
        public string BundleName;
        public string ImageName;
        public int ImageWidth;
        public int ImageHeight;
        public Sprite ImageSprite;
        public List<Image> ImageRefs;
        public Texture2D ImageTexture;
        public List<RawImage> RawImageRefs;
        /// <summary>
        /// Bundle reader that loaded this entry. UnloadUnusedAssets unloads it and clears this
        /// field once no live widget refers to the loaded picture.
        /// </summary>
        public AssetBundleReader Loader;
    }

    /// <summary>
    /// Sprite name to bundle name, filled by LoadSpriteData. A name missing here is loaded from a
    /// bundle named after the sprite itself.
    /// </summary>
    Dictionary<string, string> _dictAssetPath = new Dictionary<string, string>();
    /// <summary>
    /// Cache for bundle pictures, keyed by sprite name. Both GetSprite overloads and
    /// PreparatoryPics share it, so an Image and a RawImage asking for the same name share one
    /// entry.
    /// </summary>
    Dictionary<string, ImageData> _dictImage = new Dictionary<string, ImageData>();

    /// <summary>
    /// Parallel to _volumeRequestImages: index i of both lists is the same pending bundle load.
    /// RequestToRead adds to both and removes from both at the same index, which keeps them
    /// aligned.
    /// </summary>
    List<AssetBundleReader> _loaders = new List<AssetBundleReader>();
    List<ImageData> _volumeRequestImages = new List<ImageData>();
    /// <summary>
    /// Entries requested through PreparatoryPics that have not finished yet. The stored callbacks
    /// run when the polling loop has emptied the reader lists.
    /// </summary>
    List<ImageData> _singleRequestImages = new List<ImageData>();
    
    /// <summary>
    /// Every caller's callback, each called once, when every picture queued by PreparatoryPics has
    /// been handled.
    /// </summary>
    Action _OnSingleRequestsDone;

    DateTime _volumeRequestTime;
    
    #region -FB照片-
    const ushort FB_PICTURE_WIDTH = 200;
    const ushort FB_PICTURE_HEIGHT = 200;
    const string FB_PICTURE_URL = "https://graph.facebook.com/{0}/picture?width={1}&height={2}";
    
    /// <summary>
    /// FIFO of Facebook entries waiting for download. The head stays in place until its tries end,
    /// and RequestFacebookImage relies on that.
    /// </summary>
    List<ImageData> _facebookRequestImages = new List<ImageData>();
    /// <summary>
    /// Facebook cache keyed by Facebook user ID alone.
    /// </summary>
    Dictionary<string, ImageData> _dictFBImage = new Dictionary<string, ImageData>();
    #endregion

    #region Youtube&HDPhoto
    /// <summary>
    /// Format string that takes the Youtube ID and a picture-kind value from CStr. The formatted
    /// result is both the download URL and the cache key.
    /// </summary>
    string Youtube_URL = CStr.PicLink;
    List<ImageData> _YoutubeRequestImages = new List<ImageData>();
    /// <summary>
    /// Keyed by the formatted URL, so the small and HD pictures of one video are separate entries.
    /// </summary>
    Dictionary<string, ImageData> _dictYoutubeImage = new Dictionary<string, ImageData>();

    /// <summary>
    /// PicW, PicH and defaultPicUrl carry the request from the small and HQ wrappers into
    /// GetYoutubePic. A direct call to GetYoutubePic uses whatever the last wrapper left in them.
    /// </summary>
    private int PicW;
    private int PicH;
    string defaultPicUrl;

    public void GetYoutubeSmallPic(RawImage aSprite, string Youtube_id)
    {
        // The size goes only into a newly created entry. The download itself is chosen by the URL
        // alone.
        PicW = 120;
        PicH = 90;
        defaultPicUrl = string.Format(Youtube_URL, Youtube_id, CStr.DefPic);
        GetYoutubePic(aSprite, Youtube_id);
    }

    public void GetYoutubeHQPic(RawImage aSprite, string Youtube_id)
    {
        PicW = 480;
        PicH = 360;
        defaultPicUrl = string.Format(Youtube_URL, Youtube_id, CStr.HQPic);
        GetYoutubePic(aSprite, Youtube_id);
    }

    public void GetYoutubePic(RawImage aImage, string Youtube_id)
    {
        if (!aImage)
            return;

        // 清除原本的reference
        ImageData imageData;
        if (aImage.texture)
        {
            string spriteName = aImage.texture.name;
            if (!string.IsNullOrEmpty(spriteName))
            {
                if (_dictYoutubeImage.TryGetValue(spriteName, out imageData))
                    imageData.RawImageRefs.Remove(aImage);
            }
        }

        // 直接清空圖片
        if (string.IsNullOrEmpty(Youtube_id))
        {
            aImage.texture = null;
            return;
        }

        // 設定imageData.Image
        if (_dictYoutubeImage.TryGetValue(defaultPicUrl, out imageData))
        {
            if (imageData.ImageTexture)
            {
                aImage.texture = imageData.ImageTexture;

                if (!imageData.RawImageRefs.Contains(aImage))
                    imageData.RawImageRefs.Add(aImage);

                return;
            }
        }
        else
        {
            imageData = new ImageData();
            imageData.BundleName = defaultPicUrl;
            imageData.ImageName = Youtube_id;
            imageData.ImageWidth = PicW;
            imageData.ImageHeight = PicH;
            imageData.ImageRefs = new List<Image>();
            imageData.RawImageRefs = new List<RawImage>();
            _dictYoutubeImage.Add(defaultPicUrl, imageData);
        }

        // 加入新的reference
        imageData.RawImageRefs.Add(aImage);
        // A coroutine starts on every call. RequestYoutubeImage exits at once when the queue
        // already held an entry, so only one coroutine drains the queue at a time.
        _YoutubeRequestImages.Add(imageData);
        StartCoroutine(RequestYoutubeImage());
    }

    /// <summary>
    /// Drains the Youtube queue from its head. A coroutine started while another runs sees more
    /// than one entry and stops. The running one loops until the queue is empty, so entries added
    /// meanwhile are still handled. Each entry gets up to three tries with 0.8 s between failures.
    /// The entry is then removed whether or not it succeeded, and a failed entry can be queued
    /// again by a later request.
    /// </summary>
    private IEnumerator RequestYoutubeImage()
    {
        // 取得尚未有圖的Youtube ID
        if (_YoutubeRequestImages.Count > 1)
            yield break;

        while (_YoutubeRequestImages.Count > 0)
        {
            ImageData imageData = _YoutubeRequestImages[0];

            // The texture is already loaded.
            if (imageData.ImageTexture)
            {
                _YoutubeRequestImages.RemoveAt(0);
                continue;
            }

            // 下載圖片
            string youtube_id = imageData.ImageName;
            int imageWidth = imageData.ImageWidth;
            int imageHeight = imageData.ImageHeight;
            for (int i = 0; i < 3; i++)
            {
                // 載入圖片
                UnityWebRequest loader = UnityWebRequest.GetTexture(imageData.BundleName);
                // Yields until the request completes. A non-null error counts the try as failed
                // and leads to another attempt after the delay.
                yield return loader.Send();
                
                // 連線失敗
                if (loader.error != null)
                {
                    Debug.LogError(string.Format("Youtube圖片抓取失敗：{0}", youtube_id));
                }
                else
                {
                    // 設定圖片
                    SetYoutubeTexture(DownloadHandlerTexture.GetContent(loader), imageData);

                    loader.Dispose();
                    loader = null;
                    break;
                }

                loader.Dispose();
                loader = null;

                yield return new WaitForSeconds(0.8f);
            }

            // The entry is removed only after its tries end. Until then it keeps the queue
            // non-empty, which is what makes later starts exit.
            _YoutubeRequestImages.RemoveAt(0);
            yield return null;
        }
    }



    // 設定圖片
    private void SetYoutubeTexture(Texture2D texture, ImageData imageData)
    {
        if (texture == null)
            return;

        if (imageData == null)
            return;

        if (imageData.RawImageRefs == null)
            return;

        // The texture is named with a prefix plus the video ID.
        texture.name = string.Format("FBID:{0}", imageData.ImageName);
        imageData.ImageTexture = texture;
        for (int i = 0; i < imageData.RawImageRefs.Count; i++)
        {
            RawImage img = imageData.RawImageRefs[i];
            if (img)
                img.texture = texture;
        }
    }

#endregion
    void Awake()
    {
        // In editor-asset mode the sprite index is not read, so _dictAssetPath stays empty and
        // every name is used as its own bundle name.
        if (!GlobalDefine.LOAD_EDITOR_ASSET)
            LoadSpriteData(); // 載入Sprite目錄
    }

    // 載入Sprite目錄
    public void LoadSpriteData()
    {
        _dictAssetPath.Clear();

        // The result is "sprites", so the file read is dat/sprites as resolved by
        // AssetReader.GetReadPath.
        string fileName = Path.GetFileNameWithoutExtension("Sprites.dat").ToLower();

        // 判斷路徑
        string path = "dat/" + fileName;
        string readpath = AssetReader.GetReadPath(path);

        // 開啟檔案
        byte[] bytes = CFile.ReadAllBytes(readpath);
        // The file is LZMA-compressed. On a decode failure the index is left empty by the Clear
        // above.
        if (!CompressProcess.DecodeLzma(ref bytes))
        {
            Debug.LogError("檔案資料錯誤：Sprites.dat");
            return;
        }

        using (MemoryStream stream = new MemoryStream(bytes))
        {
            using (StreamReader sr = new StreamReader(stream, true))
            {
                while (!sr.EndOfStream)
                {
                    // Each line is bundle|sprite|sprite..., where the first token is the bundle
                    // and every later token is a sprite inside it. Example: "icons|coin|gem" maps
                    // both coin and gem to icons. A sprite listed twice makes Dictionary.Add
                    // throw, which stops the read.
                    string[] token = sr.ReadLine().Split('|');
                    for (int i = 1; i < token.Length; i++)
                        _dictAssetPath.Add(token[i], token[0]);
                }
            }
        }
    }

    // 設定圖片
    private void SetImage(Sprite sprite, ImageData imageData)
    {
        if (sprite == null)
            return;

        if (imageData == null)
            return;

        if (imageData.ImageRefs == null)
            return;

        imageData.ImageSprite = sprite;
        for (int i = 0; i < imageData.ImageRefs.Count; i++)
        {
            Image img = imageData.ImageRefs[i];
			if (img)
                img.sprite = sprite;
        }
    }

    /// <summary>
    /// Texture counterpart for RawImage widgets, used when a bundle asset loads as a Texture2D
    /// rather than a Sprite.
    /// </summary>
    private void SetImage(Texture2D texture, ImageData imageData)
    {
        if (texture == null)
            return;

        if (imageData == null)
            return;

        if (imageData.RawImageRefs == null)
            return;

        imageData.ImageTexture = texture;
        for (int i = 0; i < imageData.RawImageRefs.Count; i++)
        {
            RawImage img = imageData.RawImageRefs[i];
            if (img)
                img.texture = texture;
        }
    }

    // 取得圖案
    public void GetSprite(Image aImage, string aSpriteName)
    {
        if (!aImage)
            return;

        // 清除原本的reference
        ImageData imageData;
        if (aImage.sprite)
        {
            // The widget is unregistered from the entry keyed by its current sprite's name. That
            // stops a pending load of the picture it showed before from overwriting the new one.
            string spriteName = aImage.sprite.name;
            if (!string.IsNullOrEmpty(spriteName))
            {
                if (_dictImage.TryGetValue(spriteName, out imageData))
                    imageData.ImageRefs.Remove(aImage);
            }
        }

        // 直接清空圖片
        if (string.IsNullOrEmpty(aSpriteName))
        {
            aImage.sprite = null;
            return;
        }

        // 設定圖片
        if (_dictImage.TryGetValue(aSpriteName, out imageData))
        {
            if (imageData.ImageSprite)
            {
                aImage.sprite = imageData.ImageSprite;
                if (!imageData.ImageRefs.Contains(aImage))
                    imageData.ImageRefs.Add(aImage);

                return;
            }
        }
        else
        {
            // 製作ImageData
            string bundleName;
            // Sprites missing from the index fall back to a bundle named after the sprite.
            if (!_dictAssetPath.TryGetValue(aSpriteName, out bundleName))
                bundleName = aSpriteName;

            imageData = new ImageData();
            imageData.BundleName = bundleName;
            imageData.ImageName = aSpriteName;
            imageData.ImageRefs = new List<Image>();
            imageData.RawImageRefs = new List<RawImage>();
            _dictImage.Add(aSpriteName, imageData);
        }

        // 加入新的reference
        imageData.ImageRefs.Add(aImage);
        // Each call that gets here starts RequestToRead, which adds a new bundle reader for this
        // entry every time.
        StartCoroutine(RequestToRead(imageData));
    }

    /// <summary>
    /// Same flow as the Image overload, but it goes through the texture and RawImageRefs. The
    /// widget is filled only when the bundle asset loads as a Texture2D; a Sprite result is passed
    /// to ImageRefs.
    /// </summary>
    public void GetSprite(RawImage aImage, string aSpriteName)
    {
        if (!aImage)
            return;

        // 清除原本的reference
        ImageData imageData;
        if (aImage.texture)
        {
            string spriteName = aImage.texture.name;
            if (!string.IsNullOrEmpty(spriteName))
            {
                if (_dictImage.TryGetValue(spriteName, out imageData))
                    imageData.RawImageRefs.Remove(aImage);
            }
        }

        // 直接清空圖片
        if (string.IsNullOrEmpty(aSpriteName))
        {
            aImage.texture = null;
            return;
        }

        // 設定圖片
        if (_dictImage.TryGetValue(aSpriteName, out imageData))
        {
            if (imageData.ImageTexture)
            {
                aImage.texture = imageData.ImageTexture;
                if (!imageData.RawImageRefs.Contains(aImage))
                    imageData.RawImageRefs.Add(aImage);

                return;
            }
        }
        else
        {
            // 製作ImageData
            string bundleName;
            if (!_dictAssetPath.TryGetValue(aSpriteName, out bundleName))
                bundleName = aSpriteName;

            imageData = new ImageData();
            imageData.BundleName = bundleName;
            imageData.ImageName = aSpriteName;
            imageData.ImageRefs = new List<Image>();
            imageData.RawImageRefs = new List<RawImage>();
            _dictImage.Add(aSpriteName, imageData);
        }

        // 加入新的reference
        imageData.RawImageRefs.Add(aImage);
        StartCoroutine(RequestToRead(imageData));
    }

    // Public function
    //------------------------------------------------

    // 預先讀取照片
    public void PreparatoryPics(List<string> picNameList, Action callback)
    {
        // Starts loads for every named picture not yet loaded and runs callback when the pending
        // set empties. That set includes pictures from earlier calls still loading. Null or empty
        // names and names whose sprite or texture is already loaded are skipped. If nothing is
        // pending afterwards, callback runs at once. Example: two new names add two entries,
        // callback is stored, and LoadEnd runs it after the polling loop removes both.
        if (picNameList != null)
        {
            // 製作要求中的名單 - 檢查索引表，取出已載入資料
            for (int i = 0; i < picNameList.Count; i++)
            {
                if (string.IsNullOrEmpty(picNameList[i]))
                    continue;

                ImageData imageData;
                string imageName = picNameList[i];

                // The data exist.
                if (_dictImage.TryGetValue(imageName, out imageData))
                {
                    if (imageData.ImageSprite || imageData.ImageTexture)
                        continue;
                }
                else
                {
                    // Make ImageData
                    string bundleName;
                    if (!_dictAssetPath.TryGetValue(imageName, out bundleName))
                        bundleName = imageName;

                    imageData = new ImageData();
                    imageData.BundleName = bundleName;
                    imageData.ImageName = imageName;
                    imageData.ImageRefs = new List<Image>();
                    imageData.RawImageRefs = new List<RawImage>();
                    _dictImage.Add(imageName, imageData);
                }

                // 要求讀取
                _singleRequestImages.Add(imageData);
                StartCoroutine(RequestToRead(imageData));
            }
        }

        // 資料做完了，做 Callback
        if (_singleRequestImages.Count <= 0)
        {
            if (callback != null)
                callback();

            return;
        }

        // 留著等做完
        _OnSingleRequestsDone += callback;
    }

    /// <summary>
    /// Adds a bundle reader for the entry. If it is the only pending reader, this coroutine becomes
    /// the single polling loop for every reader, and later calls just add theirs and exit. Each
    /// frame the loop checks each reader. A finished one loads its asset as a Sprite first, else as
    /// a Texture2D, pushes the result to the widgets and leaves the pending lists.
    /// </summary>
    IEnumerator RequestToRead(ImageData imageData)
    {
        Texture2D texture = null;
        AssetBundleReader reader;

        // In editor-asset mode no reader is created. With the reader lists empty, the method goes
        // straight to the end check and may run the PreparatoryPics callbacks.
        if (!GlobalDefine.LOAD_EDITOR_ASSET)
        {
            // Bundle path is lower-cased under image/; for example, bundle "Icons" is read from
            // image/icons.
            string path = "image/" + imageData.BundleName.ToLower();

            // 要求資源
            reader = new AssetBundleReader(path, this);
            imageData.Loader = reader;
            _volumeRequestImages.Add(imageData);
            _loaders.Add(reader); // 加入loader隊列

            // 自己不是第一個，等第一個處理
            if (_loaders.Count > 1)
                yield break;
        }

        // 開始一次性讀取多筆資料
        while (_loaders.Count > 0)
        {
            // 等其中一個讀取完畢
            yield return null;

            // 每個可能都在讀取中，但會依序被取消
            for (int i = 0; i < _loaders.Count; i++)
            {
                reader = _loaders[i];
                // Unfinished readers are skipped this frame and checked again on the next one.
                if (!reader.isDone)
                    continue;

                imageData = _volumeRequestImages[i];

                // 建立 Texture
                Sprite sprite = null;
                AssetBundle bundle = reader.assetBundle;
                texture = null;
                if (bundle != null)
                {
                    // The sprite is looked up first. The texture is tried only when no sprite of
                    // that name exists in the bundle.
                    sprite = bundle.LoadAsset<Sprite>(imageData.ImageName);
                    if (!sprite)
                        texture = bundle.LoadAsset<Texture2D>(imageData.ImageName);
                }

                // 開啟成功
                if (sprite)
                {
                    SetImage(sprite, imageData);
                }
                else if (texture)
                {
                    SetImage(texture, imageData);
                }
                else
                {
                    // A failed load is still removed below, so a PreparatoryPics batch finishes
                    // even when a picture is missing.
                    Debug.LogError(string.Format("圖片載入失敗：{0}/{1}", imageData.BundleName, imageData.ImageName));
                }

                // Removing index i from both lists keeps them aligned, and i-- revisits the slot
                // that now holds the next reader.
                _loaders.RemoveAt(i);
                _volumeRequestImages.RemoveAt(i);
                _singleRequestImages.Remove(imageData);
                i--;
            }
        }
        

        // Reached once the loop has emptied the readers. Clearing the pending set before LoadEnd
        // means a later PreparatoryPics call starts from an empty set.
        if (_volumeRequestImages.Count <= 0)
        {
            _singleRequestImages.Clear();
            LoadEnd();
        }
    }

    /// <summary>
    /// Runs the stored PreparatoryPics callbacks, each one once. The field is cleared before
    /// invoking, so a callback that calls PreparatoryPics again registers for the next batch rather
    /// than this one.
    /// </summary>
    public void LoadEnd()
    {
        if (_OnSingleRequestsDone != null)
        {
            Action action = _OnSingleRequestsDone;
            _OnSingleRequestsDone = null;
            action();
        }
    }

    // Unload不使用資源
    public void UnloadUnusedAssets()
    {
        // Only bundle entries are checked. Destroyed widgets are removed from both lists, and the
        // entry's reader is unloaded when its Image list is empty while it holds a sprite, or its
        // RawImage list is empty while it holds a texture. The entry and its cached sprite or
        // texture stay in _dictImage.
        foreach (ImageData imageData in _dictImage.Values)
        {
            // 檢查Image
            List<Image> imageRefs = imageData.ImageRefs;
            if (imageRefs != null)
            {
                // Iterating backward lets RemoveAt run without skipping the element after a
                // removed one.
                for (int i = imageRefs.Count - 1; i >= 0; i--)
                {
                    if (!imageRefs[i])
                        imageRefs.RemoveAt(i);
                }

                // 卸載
                if (imageRefs.Count <= 0)
                {
                    Sprite sprite = imageData.ImageSprite;
                    if (sprite)
                    {
                        if (!GlobalDefine.LOAD_EDITOR_ASSET)
                        {
                            if (imageData.Loader != null)
                            {
                                imageData.Loader.UnloadAssetBundles();
                                imageData.Loader = null;
                            }
                        }
                    }
                }
            }

            // 檢查RawImage
            List<RawImage> rawImageRefs = imageData.RawImageRefs;
            if (rawImageRefs != null)
            {
                for (int i = rawImageRefs.Count - 1; i >= 0; i--)
                {
                    if (!rawImageRefs[i])
                        rawImageRefs.RemoveAt(i);
                }

                // 卸載
                if (rawImageRefs.Count <= 0)
                {
                    Texture2D texture = imageData.ImageTexture;
                    if (texture)
                    {
                        if (!GlobalDefine.LOAD_EDITOR_ASSET)
                        {
                            if (imageData.Loader != null)
                            {
                                imageData.Loader.UnloadAssetBundles();
                                imageData.Loader = null;
                            }
                        }
                    }
                }
            }
        }
    }

    #region  FB照片
    /// <summary>
    /// Placeholder shown while a player or Facebook photo is missing or downloading. It is read
    /// from CommonUI's HeadIcon on every use.
    /// </summary>
    public RawImage defaultPlayerPicture { get { return CommonUI.ObjectInstance.HeadIcon; } }

    public void GetFBPic(RawImage aSprite, string facebook_user_id)
    {
        // Uses the fixed 200x200 size.
        GetFBPic(aSprite, facebook_user_id, FB_PICTURE_WIDTH, FB_PICTURE_HEIGHT);
    }

    public void GetFBPic(RawImage aImage, string facebook_user_id, int width, int height)
    {
        if (!aImage)
            return;

        // 清除原本的reference
        ImageData imageData;
        // Every photo drops the widget, also one still downloading while the placeholder shows.
        foreach (ImageData oldData in _dictFBImage.Values)
            oldData.RawImageRefs.Remove(aImage);

        // 直接清空圖片
        if (string.IsNullOrEmpty(facebook_user_id))
        {
            // An empty ID shows the placeholder and starts no download.
            aImage.texture = null;
            aImage.texture = defaultPlayerPicture.texture;
            return;
        }

        // 設定imageData.Image
        if (_dictFBImage.TryGetValue(facebook_user_id, out imageData))
        {
            if (imageData.ImageTexture)
            {
                aImage.texture = imageData.ImageTexture;
                if (!imageData.RawImageRefs.Contains(aImage))
                    imageData.RawImageRefs.Add(aImage);

                return;
            }
        }
        else
        {
            imageData = new ImageData();
            imageData.BundleName = facebook_user_id;
            imageData.ImageName = facebook_user_id;
            imageData.ImageWidth = width;
            imageData.ImageHeight = height;
            imageData.ImageRefs = new List<Image>();
            imageData.RawImageRefs = new List<RawImage>();
            _dictFBImage.Add(facebook_user_id, imageData);
        }
        // The placeholder shows until RequestFacebookImage pushes the real photo to the registered
        // widgets.
        aImage.texture = defaultPlayerPicture.texture;
        // 加入新的reference
        imageData.RawImageRefs.Add(aImage);
        _facebookRequestImages.Add(imageData);
        StartCoroutine(RequestFacebookImage());
    }

    /// <summary>
    /// Same single-runner queue as the Youtube one. The URL is the Graph picture template filled
    /// with the ID and the entry's size, so ID 42 at 200x200 asks for a 200 by 200 picture. Each
    /// entry gets three tries 0.8 s apart and is removed after them.
    /// </summary>
    private IEnumerator RequestFacebookImage()
    {
        // 取得尚未有圖的FBID
        if (_facebookRequestImages.Count > 1)
            yield break;

        while (_facebookRequestImages.Count > 0)
        {
            ImageData imageData = _facebookRequestImages[0];

            // The texture is already loaded.
            if (imageData.ImageTexture)
            {
                _facebookRequestImages.RemoveAt(0);
                continue;
            }

            // 下載圖片
            string fbid = imageData.ImageName;
            int imageWidth = imageData.ImageWidth;
            int imageHeight = imageData.ImageHeight;
            string pictureUrl = string.Format(FB_PICTURE_URL, fbid, imageWidth, imageHeight);
            for (int i = 0; i < 3; i++)
            {
                // 載入圖片
                UnityWebRequest loader = UnityWebRequest.GetTexture(pictureUrl);
                yield return loader.Send();

                // 連線失敗
                if (loader.error != null)
                {
                    Debug.LogError(string.Format("FB圖片抓取失敗：{0}\n{1}", fbid, loader.error));
                }
                else
                {
                    // 設定圖片
                    SetFBTexture(DownloadHandlerTexture.GetContent(loader), imageData);

                    loader.Dispose();
                    loader = null;
                    break;
                }

                loader.Dispose();
                loader = null;

                yield return new WaitForSeconds(0.8f);
            }

            _facebookRequestImages.RemoveAt(0);
            yield return null;
        }
    }

    // 設定圖片
    private void SetFBTexture(Texture2D texture, ImageData imageData)
    {
        if (texture == null)
            return;

        if (imageData == null)
            return;

        if (imageData.RawImageRefs == null)
            return;

        // The texture is named with a prefix plus the Facebook ID.
        texture.name = string.Format("FBID:{0}", imageData.ImageName);
        imageData.ImageTexture = texture;
        for (int i = 0; i < imageData.RawImageRefs.Count; i++)
        {
            RawImage img = imageData.RawImageRefs[i];
            if (img)
            {
                img.texture = texture;
                if (!texture)
                {
                    img.texture = defaultPlayerPicture.texture;
                }
            }
        }
    }
    #endregion


    #region 一般照片
    /// <summary>
    /// Player photo cache keyed by the zero-padded card ID plus the Facebook ID; for example, card
    /// 42 with "abc" gives "0000000042_abc".
    /// </summary>
    Dictionary<string, ImageData> _dictCardImage = new Dictionary<string, ImageData>();
    List<ImageData> _cardRequestImages = new List<ImageData>();

    /// <summary>
    /// Page path appended to Client.PictureIP, with {0} taking the same key as the cache.
    /// </summary>
    const string LOAD_PICTURE_URL = "PhotoDownload.aspx?id={0}";

    /// <summary>取得玩家圖片</summary>
    /// <param name="aImage">圖片器</param>
    /// <param name="cardID">CardID</param>
    /// <param name="facebookUserID">FB動態ID</param>
    /// <param name="hasImage">true=有自訂圖片;false=無自訂圖片</param>
    public void GetPlayerPicture(RawImage aImage, uint cardID, string facebookUserID, bool hasImage)
    {
        // Works like GetFBPic but is keyed by card and Facebook ID and downloads from the picture
        // server. A zero card ID or hasImage false only shows the placeholder.
        if (!aImage)
            return;

        // 清除原本的reference
        ImageData imageData;
        string imageName;
        // Every photo drops the widget, also one still downloading while the placeholder shows.
        foreach (ImageData oldData in _dictCardImage.Values)
            oldData.RawImageRefs.Remove(aImage);

        // 直接清空圖片
        if (cardID == 0 || !hasImage)
        {
            aImage.texture = null;
            aImage.texture = defaultPlayerPicture.texture;
            return;
        }

        // 取得圖片名稱(唯一值)
        if (facebookUserID == null)
            facebookUserID = string.Empty;

        // Ten-digit padding fits every uint, since the largest, 4294967295, has ten digits. Keys
        // therefore have a fixed-width card part.
        imageName = string.Format("{0}_{1}", cardID.ToString("0000000000"), facebookUserID);

        // 設定圖片
        if (_dictCardImage.TryGetValue(imageName, out imageData))
        {
            if (imageData.ImageTexture)
            {
                aImage.texture = imageData.ImageTexture;
                if (!imageData.RawImageRefs.Contains(aImage))
                    imageData.RawImageRefs.Add(aImage);

                return;
            }
        }
        else
        {
            imageData = new ImageData();
            imageData.BundleName = imageName;
            imageData.ImageName = imageName;
            imageData.ImageRefs = new List<Image>();
            imageData.RawImageRefs = new List<RawImage>();
            _dictCardImage.Add(imageName, imageData);
        }

        // The placeholder shows until the download finishes or fails.
        aImage.texture = defaultPlayerPicture.texture;

        // 加入新的reference
        imageData.RawImageRefs.Add(aImage);
        _cardRequestImages.Add(imageData);
        StartCoroutine(RequestCardImage());
    }

    /// <summary>取得照片URL</summary>
    /// <param name="cardID">CardID</param>
    /// <param name="facebookUserID">FB動態ID</param>
    public static string GetSharedPictureUrl(uint cardID,string facebookUserID)
    {
        // 編輯器讀不到FTP圖片
        if (Application.isEditor || string.IsNullOrEmpty(Client.PictureIP))
        {
            // Returns null in the editor or when no picture server address is set.
            return null;
        }

        // A null facebookUserID formats as empty, which matches the key GetPlayerPicture builds
        // after turning null into an empty string.
        string imageName = string.Format("{0}_{1}", cardID.ToString("0000000000"), facebookUserID);
        return Client.PictureIP + string.Format(LOAD_PICTURE_URL, imageName);
    }

    /// <summary>
    /// Same queue pattern as the Facebook one. A response with an empty body counts as a failed
    /// try, like a network error, but writes no log line.
    /// </summary>
    private IEnumerator RequestCardImage()
    {
        // 取得尚未有圖的CardID
        if (_cardRequestImages.Count > 1)
            yield break;

        while (_cardRequestImages.Count > 0)
        {
            ImageData imageData = _cardRequestImages[0];

            // The texture is already loaded.
            if (imageData.ImageTexture)
            {
                _cardRequestImages.RemoveAt(0);
                continue;
            }

            // 下載圖片
            string imageName = imageData.ImageName;
            int imageWidth = imageData.ImageWidth;
            int imageHeight = imageData.ImageHeight;
            // Client.PictureIP is read when the download starts, not when the request was made.
            string pictureUrl = Client.PictureIP + string.Format(LOAD_PICTURE_URL, imageName);
            for (int i = 0; i < 3; i++)
            {
                // 載入圖片
                UnityWebRequest loader = UnityWebRequest.GetTexture(pictureUrl);
                yield return loader.Send();

                // 連線失敗
                if (loader.error != null)
                {
                    Debug.LogError(string.Format("玩家圖片抓取失敗：{0}\n{1}", imageName, loader.error));
                }
                // 檔案錯誤
                else if (loader.downloadHandler.data == null || loader.downloadHandler.data.Length == 0)
                {
                }
                else
                {
                    // 設定圖片
                    SetCardImage(DownloadHandlerTexture.GetContent(loader), imageData);

                    loader.Dispose();
                    loader = null;
                    break;
                }

                loader.Dispose();
                loader = null;

                yield return new WaitForSeconds(0.8f);
            }

            _cardRequestImages.RemoveAt(0);
            yield return null;
        }
    }

    // 設定圖片
    private void SetCardImage(Texture2D texture, ImageData imageData)
    {
        // Unlike the other setters this accepts a null texture. The entry is cleared and live
        // widgets fall back to the placeholder, so a later GetPlayerPicture downloads the photo
        // again.
        if (imageData == null)
            return;

        if (imageData.RawImageRefs == null)
            return;

        if (texture)
        {
            texture.name = string.Format("CardID:{0}", imageData.ImageName);
        }

        imageData.ImageTexture = texture;
        for (int i = 0; i < imageData.RawImageRefs.Count; i++)
        {
            RawImage img = imageData.RawImageRefs[i];
            if (img)
            {
                img.texture = texture;
                if (!texture)
                {
                    img.texture = defaultPlayerPicture.texture;
                }
            }
        }
    }
    /// <summary>更換照片</summary>
    /// <param name="cardID">CardID</param>
    /// <param name="facebookUserID">FB動態ID</param>
    /// <param name="texture">照片資料</param>
    public void ChangeCardImage(uint cardID, string facebookUserID, Texture2D texture)
    {
        // Only a card already in the cache is updated; others are ignored. The key format matches
        // GetPlayerPicture, where a null and an empty Facebook ID give the same key.
        string imageName = string.Format("{0}_{1}", cardID.ToString("0000000000"), facebookUserID);

        ImageData imageData;
        if (!_dictCardImage.TryGetValue(imageName, out imageData))
            return;

        // The old texture is destroyed before SetCardImage assigns the new one to every registered
        // widget in the same call.
        DestroyImmediate(imageData.ImageTexture);
        SetCardImage(texture, imageData);
    }
    #endregion
}
