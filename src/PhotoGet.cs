/*
 * Lets the player pick or take a photo on Android, preview and rotate it, and upload it as the
 * card image. The album and camera buttons open plugin pickers whose success events call
 * imageLoaded, which shows the image and records its path in PicPath. The cut button then runs
 * SetData, which asks a Java helper for JPEG bytes from that path and stores them in mBytes, and
 * SureUpload sends them. A photo must be chosen before cutting, because the bytes come from
 * PicPath.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PhotoGet : MonoBehaviour
{
    [Header("標題列")]
    public Button ReturnBtn;

    [Header("圖片區")]
    public RawImage Photo;

    [Header("按鈕區")]
    public Button AddPhoto;
    public Button EditPhoto;
    public Button CutPhoto;
    public Button TurnL;

    /// <summary>
    /// Encoded image bytes, filled by SetData and read by SureUpload.
    /// </summary>
    private byte[] mBytes;
    private string PicPath;

    private float _Counter = 0;
    /// <summary>
    /// CountLoad is a ten-second timeout flag: SetData raises it, and Update lowers it after ten
    /// seconds of game time.
    /// </summary>
    private bool CountLoad;

    void Start()
    {
        // The plugin events are static, so the handlers are removed again in OnDestroy.
        EtceteraAndroidManager.albumChooserSucceededEvent += imageLoaded;
        EtceteraAndroidManager.photoChooserSucceededEvent += imageLoaded;

        AddPhoto.onClick.AddListener(OpenAlbum);
        EditPhoto.onClick.AddListener(TakePhoto);
        CutPhoto.onClick.AddListener(CutPic);

        TurnL.onClick.AddListener(TurnLeft);
    }
    void Update()
    {
        if (CountLoad)
        {
            _Counter += Time.deltaTime;

            if (_Counter >= 10)
            {
                _Counter = 0;
                CountLoad = false;
            }
        }
    }

    void OnDestroy()
    {
        EtceteraAndroidManager.albumChooserSucceededEvent -= imageLoaded;
        EtceteraAndroidManager.photoChooserSucceededEvent -= imageLoaded;
    }

    /// <summary>
    /// 選照片回傳
    /// </summary>
    public void imageLoaded(string imgPath)
    {
        //為了控制大小所以選擇後狀態壓縮
        EtceteraAndroid.scaleImageAtPath(imgPath, 1);

        int height = Photo.texture.height;
        int width = Photo.texture.width;

        var tex = EtceteraAndroid.textureFromFileAtPath(imgPath);

        // Replaces the preview texture; PicPath then names the file used for the upload.
        Photo.texture = tex;

        PicPath = imgPath;
    }
    /// <summary>
    /// 選照片回傳
    /// </summary>
    public void imagePicker(string imgPath)
    {
        StartCoroutine(LoadImage(imgPath));
    }
    IEnumerator LoadImage(string imgPath)
    {
        if (string.IsNullOrEmpty(imgPath))
        {
            yield break;
        }

        WWW loader = new WWW("file://" + imgPath);

        yield return loader;

        PicPath = imgPath;

        Photo.texture = loader.texture;
    }

    /// <summary>
    /// 截圖
    /// </summary>
    IEnumerator SetData()
    {
        yield return new WaitForEndOfFrame();

        Texture2D screenShot = Photo.texture as Texture2D;

        yield return new WaitForEndOfFrame();

        int DataLen = screenShot.EncodeToPNG().Length;
        int ConvertRate = 10240 / (DataLen / 1000);

        AndroidJavaClass androidBitmap = new AndroidJavaClass("quatatro.unity.AndroidBitmap");
        // The Java helper receives only the path and the numbers, not the shown texture, so a
        // rotation made with TurnLeft is not in the uploaded image.
        mBytes = androidBitmap.CallStatic<byte[]>("createSampleBitmapJPG", new object[] { PicPath, 1024, 1024, 75 }); //創建一個 byte陣列
        CountLoad = true;

        // If the helper returned nothing, this waits until bytes appear or the ten-second flag
        // drops. SureUpload then reports a load failure for empty bytes.
        while ((mBytes == null || mBytes.Length == 0) && CountLoad)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();
        SureUpload();
    }

    void ResetPic()
    {
    }

    void OpenAlbum()
    {
        EtceteraAndroid.promptForPictureFromAlbum("a");
    }
    void TakePhoto()
    {
        EtceteraAndroid.promptToTakePhoto("a");
    }
    void CutPic()
    {
        StartCoroutine(SetData());
    }
    void SureUpload()
    {
        var bytes = mBytes;

        // LoadImage resizes the zero-sized texture to the decoded image and fails on bytes it
        // cannot decode. On failure the texture is destroyed so it does not leak.
        Texture2D picture = new Texture2D(0, 0, TextureFormat.ARGB32, false);

        if (bytes == null || bytes.Length == 0 || !picture.LoadImage(bytes))
        {
            DestroyImmediate(picture);
            MessageDialog.Show("圖片載入失敗", "提示");
            return;
        }

        // 上傳完成回調
        // 更新資料
        PlayerData playerData = PlayerControl.CurrentControl.PlayerData;
        // Runs after the upload: it swaps in the new card image, shows the success message,
        // refreshes the head picture on RegisteredUI and closes the camera panel.
        System.Action onUploaded = delegate
        {
            CommonObject<ImageManager>.Object.ChangeCardImage(playerData.CardID, playerData.FacebookUserID, picture);
            MessageDialog.Show(RegisteredUI.MESSAGE_35);
            UIStation.Class<RegisteredUI>().ReadHead();
            UIStation.Class<CameraUI>().Hide();
        };
		ApplicationUpload.UploadPlayerPicture(picture, bytes, onUploaded);
    }
    void TurnLeft()
    {
        // Each press adds 90 degrees about the Z axis to the preview; the file itself is
        // unchanged.
        Photo.transform.Rotate(Vector3.forward * 90);
    }
    void TurnRight()
    {
        Photo.transform.Rotate(Vector3.back * 90);
    }
}
