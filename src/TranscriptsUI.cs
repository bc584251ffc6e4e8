/*
 * Builds the score report screen. Transcripts is a lazily created singleton: Open gets the
 * TranscriptsUI on first use, shows it and copies the given TranscriptsData. The form's show event
 * calls SetData, which chooses date, content and NpcTalk text from R_String by result. A full
 * score on a non-empty exam shows the AllPass image and lets SignUP open RegisteredUI. Any other
 * score, or a player whose StaticSign has 12, just goes back. TranscriptsUI wires the buttons and
 * handles saving, sharing and the back key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 成績單
/// </summary>
public class Transcripts
{
    private TranscriptsUI _UI;
    private static Transcripts _instance;
    private PlayerData _player;
    public TranscriptsData _DateQA;

    public static Transcripts Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Transcripts();
            }
            return _instance;
        }
    }

    public void Open(TranscriptsData data)
    {
        if (!_UI)
        { _UI = UIStation.Class<TranscriptsUI>(); }

        _UI.Show();

        // A fresh copy is made, so later changes to the caller's object do not alter the report
        // being shown.
        _DateQA = new TranscriptsData();

        _DateQA.No = data.No;
        _DateQA.Question = data.Question;
        _DateQA.Completed = data.Completed;
        _DateQA.Answer = data.Answer;
        _DateQA.Time = data.Time;
        _DateQA.Finish = data.Finish;
    }

    public void SetData()
    {
        _player = PlayerControl.CurrentControl.PlayerData;
        // The year is padded to four digits, and the month and day to two.
        _UI._View.Date.text = string.Format("{0:0000}年{1:00}月{2:00}日", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0);
        _UI._View.Lbl_SignUP.text=R_String.Get(127);

        // A full score needs at least one question, so an empty 0-of-0 result is not treated as a
        // pass.
        if (_DateQA.Question == _DateQA.Answer&&_DateQA.Question!=0)
        {


            // No selects the text: 0 uses one pair of strings and any other number another pair,
            // in both the full-score and partial branches.
            if (_DateQA.No == 0)
            {//第一題一次全對
                _UI._View.Content.text = string.Format(R_String.Get(128), _player.CardID.ToString(), _player.Name, _DateQA.Answer, string.Empty, Math.Round(_DateQA.Time, 2).ToString());
                _UI._View.NpcTalk.text = R_String.Get(129);
                _UI._View.Lbl_SignUP.text = R_String.Get(124);
            }
            else
            {//大關卡過一次
                _UI._View.Content.text = string.Format(R_String.Get(132), _player.CardID.ToString(), _player.Name, _DateQA.Answer, string.Empty, Math.Round(_DateQA.Time, 2).ToString());
                _UI._View.NpcTalk.text = R_String.Get(133);
            }
            _UI._View.AllPass.gameObject.SetActive(true);
        }
        else
        {
            if (_DateQA.No == 0)
            {//題目內容
                _UI._View.Content.text = string.Format(R_String.Get(130), _player.CardID.ToString(), _player.Name, _DateQA.Question, _DateQA.Answer, Math.Round(_DateQA.Time, 2).ToString());
                _UI._View.NpcTalk.text = R_String.Get(131);
            }
            else
            {//內容回饋 15%以下:恭喜過關
                int max = 100;
                // Integer percentage, truncated. The ushort values become int, so Answer * 100
                // cannot overflow. For example, 3 of 20 gives 15 (first band), 8 of 20 gives 40
                // (middle band), and 9 of 20 gives 45 (above 40). No question (an exam closed before
                // its first) counts as 0.
                int result = _DateQA.Question == 0 ? 0 : ((_DateQA.Answer * max) / _DateQA.Question);
                // Three bands come from the truncated percentage: up to 15, above 40, and 16 to 40
                // in between. Each band puts Finish into its NpcTalk text.
                if (result <= 15)
                {
                    _UI._View.Content.text = string.Format(R_String.Get(134), _player.CardID.ToString(), _player.Name, _DateQA.Question, _DateQA.Answer, Math.Round(_DateQA.Time, 2).ToString());
                    _UI._View.NpcTalk.text = string.Format(R_String.Get(135), _DateQA.Finish);
                }//40以上請醫生配合至第一站更換
                else if (result > 40)
                {
                    _UI._View.Content.text = string.Format(R_String.Get(138), _player.CardID.ToString(), _player.Name, _DateQA.Question, _DateQA.Answer, Math.Round(_DateQA.Time, 2).ToString());
                    _UI._View.NpcTalk.text = string.Format(R_String.Get(139), _DateQA.Finish);
                }
                else
                {
                    _UI._View.Content.text = string.Format(R_String.Get(136), _player.CardID.ToString(), _player.Name, _DateQA.Question, _DateQA.Answer, Math.Round(_DateQA.Time, 2).ToString());
                    _UI._View.NpcTalk.text = string.Format(R_String.Get(137), _DateQA.Finish);
                }
            }
            _UI._View.AllPass.gameObject.SetActive(false);
        }
    }

    public void SignUP()
    {
        // Sign 12 goes straight back, whatever the score.
        if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(12))
        {
            _UI.GoBack();
            return;
        }

        // This uses the same full-score test as SetData, so registration opens only when AllPass
        // was shown.
        if (_DateQA.Question == _DateQA.Answer && _DateQA.Question != 0)
        {
            UIStation.Class<RegisteredUI>().Show();
            // Exist is checked first, so Class is asked for ExaminationUI only when UIStation
            // already has one.
            if (UIStation.Exist<ExaminationUI>())
            { UIStation.Class<ExaminationUI>().Hide(); }
        }
        else _UI.GoBack();
    }
}

public class TranscriptsUI : UIController
{
    public TranscriptsView _View;
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<TranscriptsView>();
        _View.Title.text = R_String.Get(121);
        _View.Lbl_SavePhoto.text = R_String.Get(125);
        _View.Lbl_Share.text = R_String.Get(126);
        _View.Lbl_SignUP.text = R_String.Get(127);
        _View.AllPass.gameObject.SetActive(false);
        _View.BackBtn.onClick.AddListener(GoBack);
        _View.SavePhoto.onClick.AddListener(SavePhoto);
        _View.Share.onClick.AddListener(Share);
        _View.SignUP.onClick.AddListener(SignUP);

        // Assigning the show and hide handlers replaces any earlier ones; the show handler is
        // where SetData fills the report.
        EventHandler.OnShowForm = this.OnShowForm;
        EventHandler.OnHideForm = this.OnHideForm;
    }

    private void OnShowForm()
    {
        Transcripts.Instance.SetData();
        AudioClipManager.Instance.PlaySound(9);
    }

    private void OnHideForm()
    {

    }

    /// <summary>
    /// 回上一頁
    /// </summary>
    public void GoBack()
    {
        if (UIStation.Exist<ExaminationUI>())
        { UIStation.Class<ExaminationUI>().Hide(); }
        Hide();
    }

    /// <summary>
    /// 重寫返回鍵的功能
    /// </summary>
    protected override void OnBackPressed()
    {
        GoBack();
    }

    /// <summary>
    /// 存照
    /// </summary>
    private void SavePhoto()
    {
        PhotoSys.SaveCaptureScreenshot();
    }

    /// <summary>
    /// 報名
    /// </summary>
    private void SignUP()
    {
        Transcripts.Instance.SignUP();
    }

    /// <summary>
    /// 分享
    /// </summary>
    private void Share()
    {
        byte OSVersion = 0;
        // The OS text has its Android prefix removed and is cut at the first space, leaving a
        // version such as 7.1.1. Its major number is then parsed into a byte, and a failed parse
        // leaves 0.
        string version = SystemInfo.operatingSystem;
        version = version.Replace("Android OS ", string.Empty);
        int Index = version.IndexOf(' ');
        version = version.Substring(0, Index);
        Byte.TryParse(version.Split('.')[0], out OSVersion);

        // Major versions 4 to 7 share a saved screenshot through the native Android intent. Any
        // other value, including 0, shares a link through FacebookClient.
        switch (OSVersion)
        {
            case 4: case 5: case 6: case 7:
                // SharePhoto is shown while the capture runs and hidden again in the callback
                // after the intent is started.
                _View.SharePhoto.SetActive(true);
                StartCoroutine(saveScreenshotToSDCard(path =>
                {
                    EtceteraAndroid.shareWithNativeShareIntent(R_String.Get(140), "主題是...", "請選擇要分享到??", path);
                    _View.SharePhoto.SetActive(false);
                }));
                break;
            default:
                FacebookClient.ShareLink(R_String.Get(140), "主題...", "分享內容...", R_String.Get(7), null, null);
                break;
        }
    }

    private System.Collections.IEnumerator saveScreenshotToSDCard(System.Action<string> completionHandler)
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create the texture
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Pixels are copied after the frame has finished rendering and encoded to PNG. The texture
        // is then destroyed at once, since only the bytes are needed.
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);

        // save the file
        var path = System.IO.Path.Combine(Application.persistentDataPath, "myImage.png");
        // Each share overwrites the same myImage.png in persistent data before the handler
        // receives its path.
        System.IO.File.WriteAllBytes(path, bytes);
        completionHandler(path);
    }
}
