/*
 * Runs the results panel shown after a stage ends. Create binds the view's buttons and registers
 * show and hide callbacks on EventHandler. OnShowForm copies the stage result from Lose and
 * LevelMain into fields, picks which stage button to show, and then calls SetUI to fill the score,
 * time and record sections and LevelUp to show the experience gained. The fields _Lose, MyScore,
 * _GamePassData and MyStage are assigned only in OnShowForm, so SetUI and LevelUp depend on the
 * form having been shown first. Most button handlers hide this panel and ParticeUI before opening
 * another UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoseUI : UIController
{
    private LoseView _View;

    private Lose _Lose;

    private GamePassData _GamePassData;

    private StageScore MyScore;

    private int MyStage;

    /// <summary>
    /// Wraps ReViewBool, which is true while the review panel opened by ReViewBtnPress is up;
    /// OnBackPressed reads it to close that panel instead of leaving the results screen.
    /// </summary>
    public bool GetReViewBool
    {
        get
        {
            return this.ReViewBool;
        }
        set
        {
            this.ReViewBool = value;
        }
    }

    protected override void Create()
    {
        this._View = base.PrefabObject.GetComponent<LoseView>();
        // The top back button and EndStage share BackBtnPress, and ReplayStage and RePlayButton
        // below share RePlayBtnPress.
        this._View.BackButtton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.BackBtnPress));
        this._View.EndStage.onClick.AddListener(new UnityEngine.Events.UnityAction(this.BackBtnPress));
        this._View.NextStage.onClick.AddListener(new UnityEngine.Events.UnityAction(this.NextStagePress));
        this._View.ReplayStage.onClick.AddListener(new UnityEngine.Events.UnityAction(this.RePlayBtnPress));
        this._View.VideoButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.WatchVideoBtnPress));
        this._View.ReViewButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ReViewBtnPress));
        this._View.RePlayButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.RePlayBtnPress));
        this._View.LeaderBoardButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.LeaderBoardBtnPress));
        this._View.ShareButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ShareBtnPress));
        // Plain assignment replaces whatever handler EventHandler held before; MainUI.Create
        // assigns the same OnHideForm delegate, so the last Create to run owns it.
        EventHandler.OnShowForm = new Action(this.OnShowForm);
        EventHandler.OnHideForm = new Action(this.OnHideForm);
    }

    /// <summary>
    /// Leaves exactly one of Next, End, Replay or Video active. If the player's current stage is
    /// past MyStage, Next is shown, or End when MyStage is the max stage; otherwise Replay, or
    /// Video when GetMarkTime(MyStage) is 0. For example, MyStage 5, current stage 7 and max 10
    /// shows Next.
    /// </summary>
    private void OnShowForm()
    {
        this._Lose = Lose.Instance;
        this.MyScore = LevelMain.Instance.SaveHistoryData;
        this._GamePassData = this._Lose.PassData;
        this.MyStage = this.MyScore.ID;
        if (LevelMain.Instance.GetPlayerNowStage > this.MyStage)
        {
            this._View.NextStage.gameObject.SetActive(true);
            this._View.EndStage.gameObject.SetActive(false);
            this._View.ReplayStage.gameObject.SetActive(false);
            this._View.VideoButton.gameObject.SetActive(false);
            if (this.MyStage == LevelMain.Instance.GetMaxStage)
            {
                this._View.NextStage.gameObject.SetActive(false);
                this._View.EndStage.gameObject.SetActive(true);
                this._View.ReplayStage.gameObject.SetActive(false);
                this._View.VideoButton.gameObject.SetActive(false);
            }
        }
        else
        {
            this._View.NextStage.gameObject.SetActive(false);
            this._View.EndStage.gameObject.SetActive(false);
            this._View.ReplayStage.gameObject.SetActive(true);
            this._View.VideoButton.gameObject.SetActive(false);
            if (this._Lose.GetMarkTime(this.MyStage) == 0)
            {
                this._View.NextStage.gameObject.SetActive(false);
                this._View.EndStage.gameObject.SetActive(false);
                this._View.ReplayStage.gameObject.SetActive(false);
                this._View.VideoButton.gameObject.SetActive(true);
            }
        }
        // The badge object is switched on or off to follow the sound preference; LevelUp can
        // switch it off again afterwards.
        if (SetPreference.Self.SoundIsOn)
        {
            this._View.BadgeAudioSource.SetActive(true);
        }
        else
        {
            this._View.BadgeAudioSource.SetActive(false);
        }
        UnityEngine.Debug.Log("SoundIsOn : " + SetPreference.Self.SoundIsOn + " / BadgeAudioSource : " + this._View.BadgeAudioSource.activeSelf);
        // Both calls read the fields assigned at the top of this method, so they must stay after
        // those assignments.
        this.SetUI();
        this.LevelUp();
    }

    private void OnHideForm()
    {
        LevelMain.Instance.GetPlayerState = PlayerState.NotPlaying;
    }

    private void SetUI()
    {
        // Rebuilds the stage's time limit from its table seconds, e.g. 95 s becomes 1 minute plus
        // 35 seconds, and clamps the played time to it so the shown time never exceeds the limit.
        int time_Sec = TableData.GetData<R_Stage>(this.MyStage).Time_Sec;
        int minutes = time_Sec / 60;
        int seconds = time_Sec % 60;
        TimeSpan timeLimit = TimeSpan.FromMinutes((double)minutes) + TimeSpan.FromSeconds((double)seconds);
        if (this._GamePassData.TimeSpan >= timeLimit)
        {
            this._GamePassData.TimeSpan = timeLimit;
        }
        this._View.StageNum.text = string.Format(R_String.Get(1526), this.MyStage);
        this._View.RightAns.text = this._GamePassData.CorrectAns.ToString();
        // Ratio is rounded to two decimals before scaling, e.g. 7 of 9 gives 0.777…, then 0.78,
        // which shows as about 78.
        double correctRate = Math.Round((float)this._GamePassData.CorrectAns / (float)TableData.GetData<R_Stage>(this.MyStage).TotalQuestion, 2) * 100.0;
        this._View.CorrectRate.text = string.Format(R_String.Get(1582), correctRate);
        // The first MyScore.star slots are turned on and the rest off; with star 2 and three
        // slots, the result is on, on, off.
        for (int i = 0; i < this._View.Star.Length; i++)
        {
            if (i < this.MyScore.star)
            {
                this._View.Star[i].SetActive(true);
            }
            else
            {
                this._View.Star[i].SetActive(false);
            }
        }
        string min = string.Format("{0:00}", this._GamePassData.TimeSpan.Minutes);
        string sec = string.Format("{0:00}", this._GamePassData.TimeSpan.Seconds);
        // MsPerHundredth is 10, turning milliseconds into hundredths, e.g. 456 ms shows as 45.
        string mSec = string.Format("{0:00}", this._GamePassData.TimeSpan.Milliseconds / this.MsPerHundredth);
        this._View.Time.text = string.Format(R_String.Get(1584), min, sec, mSec);
        // With no correct answers, fixed text is shown instead of an average.
        if (this._GamePassData.CorrectAns == 0)
        {
            this._View.TimeAvg.text = string.Format(R_String.Get(1544), new object[0]);
        }
        else
        {
            // Average seconds per answer uses the Minutes, Seconds and Milliseconds parts rounded
            // to two decimals; 1:05.500 over 10 answers gives 65.5 / 10 = 6.55.
            double timeAvg = Math.Round((float)(this._GamePassData.TimeSpan.Minutes * 60 + this._GamePassData.TimeSpan.Seconds + (float)this._GamePassData.TimeSpan.Milliseconds * 0.001) / this._GamePassData.answerNumber, 2);
            this._View.TimeAvg.text = string.Format(R_String.Get(1585), timeAvg);
        }
        // With no stars, both groups sit at DownVector and every comparison marker is hidden;
        // otherwise they move to UPVector and are compared with the saved record.
        if (this.MyScore.star == 0)
        {
            this._View.ScoreGroup.transform.localPosition = this.DownVector;
            this._View.TimeGroup.transform.localPosition = this.DownVector;
            this._View.Record.SetActive(false);
            this._View.ScoreUp.SetActive(false);
            this._View.ScoreDown.SetActive(false);
            this._View.TimeUp.SetActive(false);
            this._View.TimeDown.SetActive(false);
            this._View.ReTimeAvg.SetActive(false);
        }
        else
        {
            this._View.ScoreGroup.transform.localPosition = this.UPVector;
            this._View.TimeGroup.transform.localPosition = this.UPVector;
            // Fewer correct answers than the recorded AnsNum shows ScoreDown and the record count;
            // all three time comparisons leave both time markers hidden.
            if (this._GamePassData.CorrectAns < this.MyScore.AnsNum)
            {
                this._View.ScoreUp.SetActive(false);
                this._View.ScoreDown.SetActive(true);
                this._View.Record.SetActive(true);
                this._View.Record_Ans.text = string.Format(R_String.Get(1592), this.MyScore.AnsNum);
                if (this._GamePassData.TimeSpan < this.MyScore.BestTime)
                {
                    this._View.TimeUp.SetActive(false);
                    this._View.TimeDown.SetActive(false);
                }
                else if (this._GamePassData.TimeSpan == this.MyScore.BestTime)
                {
                    this._View.TimeUp.SetActive(false);
                    this._View.TimeDown.SetActive(false);
                }
                else
                {
                    this._View.TimeUp.SetActive(false);
                    this._View.TimeDown.SetActive(false);
                }
            }
            else
            {
                this._View.ScoreUp.SetActive(false);
                this._View.ScoreDown.SetActive(false);
                this._View.TimeUp.SetActive(false);
                this._View.TimeDown.SetActive(false);
                this._View.ReTimeAvg.SetActive(false);
            }
            // For any nonzero star count, this overrides whatever either branch above set for
            // ReTimeAvg.
            this._View.ReTimeAvg.SetActive(true);
            // A BestTime of TimeSpan.MaxValue is treated as no recorded best, which gets fixed
            // text; otherwise it is shown as minutes, seconds and hundredths.
            if (this.MyScore.BestTime == TimeSpan.MaxValue)
            {
                this._View.ReTimeAvgText.text = string.Format(R_String.Get(1594), new object[0]);
            }
            else
            {
                this._View.ReTimeAvgText.text = string.Format(R_String.Get(1593), new object[]
                {
                    this.MyScore.BestTime.Minutes,
                    this.MyScore.BestTime.Seconds,
                    this.MyScore.BestTime.Milliseconds / this.MsPerHundredth
                });
            }
        }
        // Shows the same GetMarkTime count that OnShowForm tests to decide on the video button.
        this._View.PlayTime.text = string.Format(R_String.Get(1591), this._Lose.GetMarkTime(this.MyStage));
        this._View.Comment.text = string.Format(this._Lose.GetNPCString(0), new object[0]);
    }

    /// <summary>
    /// Opens AboutLevelUI with loading shown, then sets the chosen stage to the one after MyStage.
    /// </summary>
    private void NextStagePress()
    {
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        base.Hide();
        UIStation.Class<ParticeUI>().Hide();
        UIStation.Class<AboutLevelUI>().Show();
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
        LevelMain.Instance.GetPlayerChooseStage = this.MyStage + 1;
    }

    /// <summary>
    /// ADEnding runs as AbRequestUI's show callback; it registers LevelMain.ADFinished as the
    /// ending action and then calls sendAgree.
    /// </summary>
    private void WatchVideoBtnPress()
    {
        UnityEngine.Debug.Log("WatchVideoBtnPress");
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        UIStation.Class<ParticeUI>().Hide();
        base.Hide();
        UIStation.Class<AbRequestUI>().Show(new Action(this.ADEnding));
    }

    private void ADEnding()
    {
        UIStation.Class<AbRequestUI>().SetEnding(new Action(LevelMain.Instance.ADFinished));
        UIStation.Class<AbRequestUI>().sendAgree();
    }

    /// <summary>
    /// Sets the flag after loading the panel, so OnBackPressed closes this panel first.
    /// </summary>
    private void ReViewBtnPress()
    {
        UnityEngine.Debug.Log("ReViewBtnPress");
        this._View.ReViewPanel.SetActive(true);
        this._View.ReViewPanel.GetComponent<OverviewUI>().LoadData();
        this.GetReViewBool = true;
    }

    /// <summary>
    /// Does nothing unless a LevelMainUI exists in UIStation; unlike NextStagePress, it leaves
    /// GetPlayerChooseStage unchanged.
    /// </summary>
    private void RePlayBtnPress()
    {
        if (!UIStation.Exist<LevelMainUI>())
        {
            return;
        }
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
        UIStation.Class<ParticeUI>().Hide();
        base.Hide();
        UIStation.Class<AboutLevelUI>().Show();
    }

    private void LeaderBoardBtnPress()
    {
        UnityEngine.Debug.Log("LeaderBoardBtnPress");
    }

    /// <summary>
    /// Takes the major version from SystemInfo.operatingSystem by removing the "Android OS "
    /// prefix, cutting at the first space and then at the first dot, so "Android OS 7.1.1 / API-25"
    /// gives 7. Versions 4 to 7 take a screenshot and use the native share intent; any other value,
    /// including 0 after a failed parse, shares a link through FacebookClient.
    /// </summary>
    private void ShareBtnPress()
    {
        UnityEngine.Debug.Log("ShareBtnPress");
        byte version = 0;
        string operatingSystem = SystemInfo.operatingSystem;
        operatingSystem = operatingSystem.Replace("Android OS ", string.Empty);
        int spacePos = operatingSystem.IndexOf(' ');
        operatingSystem = operatingSystem.Substring(0, spacePos);
        byte.TryParse(operatingSystem.Split(new char[]
        {
            '.'
        })[0], out version);
        switch (version)
        {
            case 4:
            case 5:
            case 6:
            case 7:
                // The share overlay is turned on before the coroutine waits for end of frame, so
                // it is drawn into the captured screen; it is turned off again once the share
                // intent has been launched.
                this._View.SharePhoto.SetActive(true);
                if (string.IsNullOrEmpty(this._View.SharePhotoText.text))
                {
                    this._View.SharePhotoText.text = this._View.Comment.text;
                }
                base.StartCoroutine(this.saveScreenshotToSDCard(delegate (string path)
                {
                    EtceteraAndroid.shareWithNativeShareIntent(R_String.Get(1607), "主題是...", "請選擇要分享到??", path);
                    this._View.SharePhoto.SetActive(false);
                }));
                break;
            default:
                FacebookClient.ShareLink(R_String.Get(1607), "主題...", "分享內容...", R_String.Get(7), null, null);
                break;
        }
    }

    /// <summary>
    /// Waits for end of frame so the frame is fully rendered before ReadPixels copies the whole
    /// screen as RGB24. The texture is encoded to PNG and destroyed, the bytes are written over
    /// myStage.png in persistentDataPath, and the path is passed to the handler.
    /// </summary>
    private System.Collections.IEnumerator saveScreenshotToSDCard(Action<string> completionHandler)
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0, false);
        byte[] bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);
        string path = System.IO.Path.Combine(Application.persistentDataPath, "myStage.png");
        System.IO.File.WriteAllBytes(path, bytes);
        completionHandler(path);
        yield break;
    }

    /// <summary>
    /// Returns early when no LoseUI exists; otherwise it hides this panel and resets the chosen
    /// stage to 0.
    /// </summary>
    private void BackBtnPress()
    {
        if (!UIStation.Exist<LoseUI>())
        {
            return;
        }
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        base.Hide();
        LevelMain.Instance.GetPlayerChooseStage = 0;
        UIStation.Class<ParticeUI>().Hide();
    }

    /// <summary>
    /// Back first closes an open review panel; while LevelMainUI reports a level up, back is
    /// ignored.
    /// </summary>
    protected override void OnBackPressed()
    {
        if (this.GetReViewBool)
        {
            this._View.ReViewPanel.SetActive(false);
            this.GetReViewBool = false;
        }
        else if (!UIStation.Class<LevelMainUI>().GetLevelUpBool)
        {
            this.BackBtnPress();
        }
    }

    /// <summary>
    /// On a level up, gained experience is the next level's Finish_EXP minus HistoryExp plus
    /// NowExp; with 100, 80 and 15 that gives 20 to finish the old level plus 15 into the new one,
    /// 35. Otherwise it is NowExp minus HistoryExp, or 0 when no answer was correct.
    /// </summary>
    public void LevelUp()
    {
        bool isLevelUp = UIStation.Class<LevelMainUI>().GetLevelUpBool;
        if (isLevelUp)
        {
            this._View.BadgeAudioSource.SetActive(false);
            this._View.LevelUpPanel.SetActive(true);
            this._View.LevelUpPanel.GetComponent<LevelUp>().SetUI();
            LVData getLVData = UIStation.Class<LevelMainUI>().GetLVData;
            uint finish_EXP = TableData.GetData<R_Level>(getLVData.HistoryLV + 1).Finish_EXP;
            UnityEngine.Debug.Log("HistoryFinishedExp : " + finish_EXP);
            this._View.ExpGet.text = string.Format(R_String.Get(1608), finish_EXP - getLVData.HistoryExp + getLVData.NowExp);
            AudioClipManager.Instance.PlaySound(20);
        }
        else
        {
            if (this._GamePassData.CorrectAns == 0)
            {
                this._View.ExpGet.text = string.Format(R_String.Get(1608), 0);
            }
            else
            {
                LVData getLVData = UIStation.Class<LevelMainUI>().GetLVData;
                this._View.ExpGet.text = string.Format(R_String.Get(1608), getLVData.NowExp - getLVData.HistoryExp);
            }
            AudioClipManager.Instance.PlaySound(18);
        }
    }

    private const int String_1526 = 1526;

    private const int String_1544 = 1544;

    private const int String_1582 = 1582;

    private const int String_1584 = 1584;

    private const int String_1585 = 1585;

    private const int String_1591 = 1591;

    private const int String_1592 = 1592;

    private const int String_1593 = 1593;

    private const int String_1594 = 1594;

    /// <summary>
    /// Local positions for ScoreGroup and TimeGroup; SetUI picks one by whether any star was
    /// earned.
    /// </summary>
    private Vector3 UPVector = new Vector3(0f, 200f, 0f);

    private Vector3 DownVector = new Vector3(0f, 160f, 0f);

    private int MsPerHundredth = 10;

    private bool ReViewBool;

    private const int String_1608 = 1608;
}
