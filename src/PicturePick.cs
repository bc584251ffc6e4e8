/*
 * Lists image files found on the device in batches of 32 for the picker screen, and uploads a
 * chosen one as the player's card picture. OpenUI resets paging and shows PicturePickUI, which
 * asks for the first batch. Each Send_GetList starts a coroutine that advances one file enumerator
 * kept across batches, then Response_GetList appends the batch to Items and asks the UI to redraw.
 * CloseUI hides the screen, destroys any item textures and empties the list, so the next first
 * request starts a fresh scan.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One found image: its path and, on mobile, a 128 by 128 sample of it.
/// </summary>
public class PicturePickItem
{
    public string FilePath;
    public byte[] FileBytes;
    public Texture2D Picture;
    public bool isActive;
}

/// <summary>
/// Result of one batch, read by Response_GetList.
/// </summary>
public class Packet_GetDevicePictureFiles
{
    public uint SeekPos;                // 位置
    public PicturePickItem[] Items;     // 項目
} 
public class PicturePick
{
    /// <summary>
    /// Batch size; a batch shorter than this marks the end of the files.
    /// </summary>
    public const ushort MAX_GET_RECORD = 32;
    public const ushort MAX_POOL_RANGE = 96;

    PicturePickUI _UI;
    /// <summary>
    /// Start of the newest requested batch: 0, 32, 64 and so on.
    /// </summary>
    int _SeekPos;
    /// <summary>
    /// _IsDoneGetList is true between batches and false while one is running; _IsDoneGetAll turns
    /// true after a short batch.
    /// </summary>
    bool _IsDoneGetList;
    bool _IsDoneGetAll;

    Packet_GetDevicePictureFiles packet;
    List<PicturePickItem> _items = new List<PicturePickItem>();
    /// <summary>
    /// File enumerator kept between batches, so each batch continues where the last one stopped.
    /// </summary>
    IEnumerator _enumerator;

    public int SeekPos
    {
        get { return _SeekPos; }
    }

    public bool IsDoneGetList
    {
        get { return _IsDoneGetList; }
    }

    public bool IsDoneGetAll
    {
        get { return _IsDoneGetAll; }
    }

    public void OpenUI()
    {
        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;

        if (!_UI)
        {
            _UI = UIStation.Class<PicturePickUI>();
        }
        _UI.Show();
    }
    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        _SeekPos = 0;
        _IsDoneGetList = false;
        _IsDoneGetAll = false;

        // destroy picture
        foreach (PicturePickItem item in _items)
        {
            if (item.Picture)
            {
                GameObject.DestroyImmediate(item.Picture);
            }
        }
        _items.Clear();
    }

    public List<PicturePickItem> Items
    {
        get { return _items; }
    }

    /// <summary>
    /// After a finished batch, the position moves on by 32 and the next batch starts. While a batch
    /// after the first is running, the call is dropped, and after the last batch every call is
    /// dropped.
    /// </summary>
    public void Send_GetList()
    {
        if (_IsDoneGetAll)
        {
            return;
        }
        if (_IsDoneGetList)
        {
            _SeekPos += MAX_GET_RECORD;
        }
        else
        {
            if (_SeekPos > 0)
            {
                return;
            }
        }
        Send_GetList(_SeekPos);
    }

    void Send_GetList(int seekPos)
    {
        _IsDoneGetList = false;
        App.Behaviour.StartCoroutine(Send_GetList_Coroutine(seekPos, Response_GetList));
    }

    IEnumerator Send_GetList_Coroutine(int seekPos, System.Action callback)
    {
        string[] directories = new string[] { "/sdcard/DCIM", "/sdcard/Pictures" };  // 待查目錄

        packet = new Packet_GetDevicePictureFiles();
        if (Application.isMobilePlatform)
        {
            Plugins.Android.AndroidBitmap.InitAndroidJavaClass();
        }

        // Only a request from position 0 starts a new scan. Later requests continue the same
        // enumerator, so seekPos does not itself skip files.
        if (seekPos <= 0)
        {
            _enumerator = EnumerateFiles(directories);
        }
        List<PicturePickItem> picturePickItems = new List<PicturePickItem>(MAX_GET_RECORD);
        while (_enumerator.MoveNext())
        {
            // The enumerator yields either path strings or byte arrays, so one of these casts
            // gives null. On mobile the bytes are replaced by a 128 by 128 sample.
            byte[] fileBytes = _enumerator.Current as byte[];
            string filePath = _enumerator.Current as string;

            if (Application.isMobilePlatform)
            {
                fileBytes = Plugins.Android.AndroidBitmap.createSampleBitmapBytes(filePath, 128, 128);
                // Files the helper cannot sample are skipped and do not count toward the batch.
                if (fileBytes == null || fileBytes.Length == 0)
                {
                    yield return null;
                    continue;
                }
            }

            PicturePickItem item = new PicturePickItem();
            item.FilePath = filePath;
            item.FileBytes = fileBytes;
            picturePickItems.Add(item);

            seekPos++;
            // Stops at 32 items or when the files run out; yielding after each item spreads the
            // work over frames.
            if (picturePickItems.Count >= MAX_GET_RECORD)
            {
                break;
            }
            yield return null;
        }
        
        packet.Items = picturePickItems.ToArray();
        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator EnumerateFiles(string[] paths)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            int seekPos = 0;
            byte[] fileBytes = null;
            while (true)
            {
                seekPos++;
                if (fileBytes == null || fileBytes.Length == 0)
                {
                    break;
                }
                yield return fileBytes;
            }
        }
        else
        {
            List<string> directories = new List<string>();

            foreach (string path in paths)
            {
                if (!System.IO.Directory.Exists(path))
                {
                    Debug.LogError("圖片目錄不存在：" + path);
                    continue;
                }
                directories.Add(path);
                // The list grows while it is being walked, since subfolders are appended, so this
                // loop goes breadth-first through the whole tree under the root.
                for (int i = 0; i < directories.Count; i++)
                {
                    directories.AddRange(System.IO.Directory.GetDirectories(directories[i]));
                    string[] files = System.IO.Directory.GetFiles(directories[i], "*.*");
                    foreach (string file in files)
                    {
                        // Suffixes match case-insensitively and cannot overlap, so each png, jpg
                        // or jpeg file is yielded once.
                        if (file.EndsWith(".png", System.StringComparison.OrdinalIgnoreCase))
                        {
                            yield return file;
                        }
                        if (file.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase))
                        {
                            yield return file;
                        }
                        if (file.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase))
                        {
                            yield return file;
                        }
                    }
                }
                // Cleared before the next root so that this root's folders are not walked again.
                directories.Clear();
            }
        }
    }

    // Server -> Client   從協同處理後進到主程序線執行
    void Response_GetList()
    {
        // If the picker UI object is missing or destroyed, the batch is dropped.
        if (!_UI)
        {
            return;
        }

        _items.AddRange(packet.Items);
        _IsDoneGetList = true;

        // For example, 70 files give batches of 32, 32 and 6, and the third sets IsDoneGetAll.
        // Exactly 64 files need a third, empty batch before the end is marked.
        if (packet.Items.Length == 0 || packet.Items.Length < MAX_GET_RECORD)
        {
            _IsDoneGetAll = true;
        }
        _UI.UpdateList();
    }

    /// <summary>
    /// Loads the chosen file, sampled to 256 by 256 on mobile or read whole elsewhere, checks that
    /// it decodes, and uploads it. After the upload, the card image and head picture are updated
    /// while the picker stays open.
    /// </summary>
    public void UploadPlayerPicture(string filePath, int seekPos)
    {
        // A negative position is ignored without a message.
        if (seekPos < 0)
        {
            return;
        }
		if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath))
		{
            MessageDialog.Show("圖片載入失敗", "提示");
			return;
		}
		byte[] bytes = null;
		if (Application.isMobilePlatform) 
		{
			bytes = Plugins.Android.AndroidBitmap.createSampleBitmapBytes(filePath, 256, 256);
		} 
		else 
		{
			bytes = System.IO.File.ReadAllBytes(filePath);
		}
		
		Texture2D picture = new Texture2D(0, 0, TextureFormat.ARGB32, false);

        if (bytes == null || bytes.Length == 0 || !picture.LoadImage(bytes))
        {
			GameObject.DestroyImmediate(picture);
            MessageDialog.Show("圖片載入失敗", "提示");
            return;
        }

        // 上傳完成回調
        // 更新資料
        PlayerData playerData = PlayerControl.CurrentControl.PlayerData;
        System.Action callbackTemp = delegate
        {
            CommonObject<ImageManager>.Object.ChangeCardImage(playerData.CardID, playerData.FacebookUserID, picture);
            MessageDialog.Show(RegisteredUI.MESSAGE_35);
            UIStation.Class<RegisteredUI>().ReadHead();
        };
        ApplicationUpload.UploadPlayerPicture(picture, bytes, callbackTemp);
    }
}
