/*
 * Extension methods let UI Image and RawImage widgets ask for pictures by sprite name, Youtube ID,
 * Facebook ID, player card or doll ID. Each method fetches the shared ImageManager from
 * CommonObject on its first use, keeps it in a static field and hands the widget to it. The
 * manager then fills the widget, either at once or after a later load. LoadPersonalImage and
 * LoadDoll make a small choice before passing the request on.
 */
using UnityEngine.UI;


public static class ImageManageExtension
{
    private static ImageManager _manager;
    /// <summary>
    /// Card ID that LoadPersonalImage compares against. A matching card always takes the
    /// uploaded-picture path, even when a Facebook ID is also given.
    /// </summary>
    public static uint PlayerCardID;
    
    public static void LoadYoutubeSmallSprite(this RawImage image, string YoutubeID)
    {
        // Every method repeats this lazy fetch, so any of them can be the first one called.
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;
        _manager.GetYoutubeSmallPic(image, YoutubeID);
    }

    public static void LoadYoutubeHDSprite(this RawImage image, string YoutubeID)
    {
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;
        _manager.GetYoutubeHQPic(image, YoutubeID);
    }

    public static void LoadFBSprite(this RawImage image, string facebookUserID)
    {
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;
        _manager.GetFBPic(image, facebookUserID);
    }

    /// <summary>載入Sprite圖案(使用單一材質)</summary>
    public static void LoadSprite(this Image image, string spriteName)
    {
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;
        _manager.GetSprite(image, spriteName);
    }

    /// <summary>載入Sprite圖案(使用單一材質)，由Sprite名稱取代檔案名稱</summary>
    public static void LoadSprite(this RawImage image, string spriteName)
    {
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;
        _manager.GetSprite(image, spriteName);
    }

    /// <summary>載入玩家圖片/FB圖</summary>
    public static void LoadPersonalImage(this RawImage image, uint cardID, string facebookUserID = null)
    {
        if (_manager == null)
            _manager = CommonObject<ImageManager>.Object;

        // Example with PlayerCardID 5. Card 5 with Facebook ID "abc" uses the uploaded picture.
        // Card 7 with "abc" uses the Facebook photo. Card 7 with a null ID uses the uploaded path,
        // which keys the picture as "0000000007_".
        bool useUploadedImage = (cardID == PlayerCardID || string.IsNullOrEmpty(facebookUserID));
        if (useUploadedImage)
            _manager.GetPlayerPicture(image, cardID, facebookUserID, true);
        else
            _manager.GetFBPic(image, facebookUserID);
    }

    /// <summary>載入娃娃圖案</summary>
    public static void LoadDoll(this Image image, ushort dollID)
    {
        // 不具備3D娃娃
        if (dollID == 0)
            dollID = 1;

        // 找不到娃娃資料
        R_Doll rDoll = TableData.GetData<R_Doll>(dollID);
        if (rDoll == null)
        {
            // A null name reaches GetSprite's empty-name branch, which unregisters the image from
            // its old picture and sets its sprite to null.
            image.LoadSprite(null);
            return;
        }

        // 載入圖片
        image.LoadSprite(rDoll.SpriteName);
    }
}
