/*
 * Shows the results screen after a stage: when the form opens it reads the finished run from the
 * Clearance singleton and the stored record from LevelMain, limits the run's answers and time to
 * the stage table, and fills the star, score, time and experience widgets on a ClearanceView.
 * SetUI compares the run with the record to choose the up, down and new-record markers. It saves
 * the run through LevelMain.PlayerData only when the answers equal the record and the time is
 * faster. Button handlers hide this form and go to the next stage, a replay, a review panel, an ad
 * request or sharing. The back key closes the review panel before it closes the form.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class ClearanceUI : UIController
{
    /// <summary>
    /// Keys passed to R_String.Get for the format strings used by SetUI and LevelUp; the arguments
    /// each one receives are set where it is used.
    /// </summary>
    private const int String_1526 = 1526;
    private const int String_1582 = 1582;
    private const int String_1584 = 1584;
    private const int String_1585 = 1585;
    private const int String_1591 = 1591;
    private const int String_1592 = 1592;
    private const int String_1593 = 1593;
    private const int String_1594 = 1594;
    private const int String_1608 = 1608;
    /// <summary>
    /// Set once in Create from the prefab's ClearanceView; every other method reads it.
    /// </summary>
    private ClearanceView _View;
    /// <summary>
    /// These four are reloaded on each OnShowForm call, and SetUI and the button handlers read
    /// them, so OnShowForm must run first.
    /// </summary>
    private Clearance _Clearance;
    private GamePassData _GamePassData;
    /// <summary>
    /// The stored record for this stage. A star value of zero is treated as having no earlier
    /// result.
    /// </summary>
    private StageScore MyScore;
    private int MyStage;
    private bool ReViewBool;
    /// <summary>
    /// Local positions for the score and time groups: UPVector when the earlier record is shown
    /// beside them, DownVector when MyScore.star is zero and the record widgets are hidden.
    /// </summary>
    private Vector3 UPVector = new Vector3 (0F, 200F, 0F);
    private Vector3 DownVector = new Vector3 (0F, 160F, 0F);
    private int MsPerHundredth = 10;

    /// <summary>
    /// Wires each button once and registers the show and hide callbacks by assignment, which
    /// replaces any handler set before. The data work happens in OnShowForm each time the form
    /// opens. EndStage and BackButtton share BackBtnPress.
    /// </summary>
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<ClearanceView>();
        _View.BackButtton.onClick.AddListener (BackBtnPress);
        _View.NextStage.onClick.AddListener (NextStagePress);
        _View.EndStage.onClick.AddListener (BackBtnPress);
        _View.VideoButton.onClick.AddListener (WatchVideoBtnPress);
        _View.ReViewButton.onClick.AddListener (ReViewBtnPress);
        _View.RePlayButton.onClick.AddListener (RePlayBtnPress);
        _View.LeaderBoardButton.onClick.AddListener (LeaderBoardBtnPress);
        _View.ShareButton.onClick.AddListener (ShareBtnPress);
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    /// <summary>
    /// Loads the run and the record, adjusts the run data, picks the button set, and then calls
    /// SetUI and LevelUp in that order. LevelUp mutes the star sounds again on a level up, so it
    /// must follow the sound setting made here.
    /// </summary>
    private void OnShowForm()
    {
        _Clearance = Clearance.Instance;
        MyScore = LevelMain.Instance.SaveHistoryData;
        _GamePassData = _Clearance.PassData;
        MyStage = MyScore.ID;
        Debug.Log (string.Format ("MyStage : {0} / _GamePassData.ID : {1}", MyStage, _GamePassData.ID));
        // If the run's ID differs from the record's stage, the ID is set to 0, and SetUI shows
        // that ID in the stage title.
        if (MyStage != _GamePassData.ID) {
            _GamePassData.ID = 0;
        }
        // Caps the answer count at the stage's question total so the rate in SetUI stays at or
        // below 100; e.g. 12 correct on a 10-question stage is stored as 10.
        if (_GamePassData.CorrectAns > TableData.GetData<R_Stage> (MyStage).TotalQuestion) {
            _GamePassData.CorrectAns = TableData.GetData<R_Stage> (MyStage).TotalQuestion;
        }
        // The last stage has no next stage, so EndStage, which goes back like the back button,
        // replaces NextStage and the play-time text is hidden. VideoButton is hidden in both
        // branches.
        if (LevelMain.Instance.GetMaxStage == MyStage) {
            _View.NextStage.gameObject.SetActive (false);
            _View.EndStage.gameObject.SetActive (true);
            _View.VideoButton.gameObject.SetActive (false);
            _View.PlayTime.gameObject.SetActive (false);
        } else {
            _View.NextStage.gameObject.SetActive (true);
            _View.EndStage.gameObject.SetActive (false);
            _View.VideoButton.gameObject.SetActive (false);
            _View.PlayTime.gameObject.SetActive (true);
        }

        if (SetPreference.Self.SoundIsOn) {
            for (int index = 0; index < _View.eu_StarSound.Length; index++) {
                _View.eu_StarSound [index].enabled = true;
            }
        } else {
            for (int index = 0; index < _View.eu_StarSound.Length; index++) {
                _View.eu_StarSound [index].enabled = false;
            }
        }
        SetUI ();
        LevelUp ();
    }

    private void OnHideForm()
    {
        LevelMain.Instance.GetPlayerState = PlayerState.NotPlaying;
    }
    /// <summary>
    /// Fills every result widget from _GamePassData and MyScore. _IsNewTime is set only in the
    /// equal-answers, faster-time case, and only then is the run saved at the end.
    /// </summary>
    private void SetUI()
    {
        bool _IsNewTime = false;
        Debug.Log ("Clearance : " + _GamePassData.TimeSpan);
        // Time_Sec is split into minutes and seconds and rebuilt as a TimeSpan. A run at or over
        // that limit is shown as exactly the limit; e.g. Time_Sec 150 gives 2:30, so a 2:41 run
        // becomes 2:30.
        int _timetotal_m = TableData.GetData<R_Stage> (MyStage).Time_Sec / 60;
        int _timetotal_s = TableData.GetData<R_Stage> (MyStage).Time_Sec % 60;
        TimeSpan _timetotal = TimeSpan.FromMinutes (_timetotal_m) + TimeSpan.FromSeconds (_timetotal_s);
        if (_GamePassData.TimeSpan >= _timetotal) {
            _GamePassData.TimeSpan = _timetotal;
        }
        Debug.Log ("Clearance : " + _GamePassData.TimeSpan);
        _View.StageNum.text = string.Format (R_String.Get (String_1526), _GamePassData.ID);
        _View.RightAns.text = _GamePassData.CorrectAns.ToString ();
        // The float casts keep this from being integer division. The rate is rounded to two
        // decimals before scaling: 7 of 9 gives 0.777..., rounded to 0.78, shown as 78.
        double _correctRate = Math.Round ((float)_GamePassData.CorrectAns / (float)TableData.GetData<R_Stage> (MyStage).TotalQuestion, 2) * 100f;
        _View.CorrectRate.text = string.Format (R_String.Get (String_1582), _correctRate);
        int _starcount = _Clearance.GetStartCount (_GamePassData.CorrectAns, MyStage);
        Debug.Log ("StarCount : " + _starcount + " / MyScore.star : " + MyScore.star);

        // When the run earns more stars than the record, the stars already held show as Star and
        // the extra ones as eu_Star and eu_StarSmail. E.g. record 1 and run 3 on three slots: slot
        // 0 is plain, and slots 1 and 2 are new.
        if (_starcount > MyScore.star) {
            _View.Star_eu_013.SetActive (true);
            for (int i = 0; i < _View.eu_Star.Length; i++) {
                if (i < MyScore.star) {
                    _View.Star [i].SetActive (true);
                    _View.eu_Star [i].SetActive (false);
                    _View.eu_StarSmail [i].SetActive (false);
                } else if (i < _starcount) {
                    _View.eu_Star [i].SetActive (true);
                    _View.eu_StarSmail [i].SetActive (true);
                    _View.Star [i].SetActive (false);
                } else {
                    _View.eu_Star [i].SetActive (false);
                    _View.eu_StarSmail [i].SetActive (false);
                    _View.Star [i].SetActive (false);
                }
            }
        } else {
            // Otherwise only the record's stars show; the run's own count is not drawn.
            for (int i = 0; i < _View.eu_Star.Length; i++) {
                if (i < MyScore.star) {
                    _View.Star [i].SetActive (true);
                } else {
                    _View.Star [i].SetActive (false);
                }
                _View.eu_Star [i].SetActive (false);
                _View.eu_StarSmail [i].SetActive (false);
            }
            _View.Star_eu_013.SetActive (false);
        }
        string _min = string.Format ("{0:00}", _GamePassData.TimeSpan.Minutes);
        string _sec = string.Format ("{0:00}", _GamePassData.TimeSpan.Seconds);
        // MsPerHundredth turns milliseconds into hundredths. For example, 456 ms gives 45, shown as "45".
        string _mSec = string.Format ("{0:00}", _GamePassData.TimeSpan.Milliseconds / MsPerHundredth);
        _View.Time.text = string.Format (R_String.Get (String_1584), _min, _sec, _mSec);
        // Average seconds per answer: minutes and seconds plus milliseconds as thousandths,
        // divided by answerNumber and rounded to two places. E.g. 1:05.500 over 10 answers gives
        // 65.5 / 10 = 6.55.
        double _timeavg = Math.Round ((float)(_GamePassData.TimeSpan.Minutes * 60 + _GamePassData.TimeSpan.Seconds + (float)_GamePassData.TimeSpan.Milliseconds * 0.001d) / (float)_GamePassData.answerNumber, 2);
        _View.TimeAvg.text = string.Format (R_String.Get (String_1585), _timeavg);
        // With a zero-star record the groups move down, the comparison markers and the record line
        // are hidden, and both new-record badges show.
        if (MyScore.star == 0) {
            _View.ScoreGroup.transform.localPosition = DownVector;
            _View.TimeGroup.transform.localPosition = DownVector;
            _View.Record.SetActive (false);
            _View.ScoreUp.SetActive (false);
            _View.ScoreDown.SetActive (false);
            _View.TimeUp.SetActive (false);
            _View.TimeDown.SetActive (false);
            _View.ReTimeAvg.SetActive (false);
            _View.NewScoreRecord.SetActive (true);
            _View.NewTimeRecord.SetActive (true);
        } else {
            _View.ScoreGroup.transform.localPosition = UPVector;
            _View.TimeGroup.transform.localPosition = UPVector;
            // More correct answers than the record shows score up and the new-score badge, and the
            // record line uses this run's count. The time markers still compare against BestTime,
            // and the shown record time is this run's time whatever the result.
            if (_GamePassData.CorrectAns > MyScore.AnsNum) {
                _View.ScoreUp.SetActive (true);
                _View.ScoreDown.SetActive (false);
                _View.Record.SetActive (true);
                _View.Record_Ans.text = string.Format (R_String.Get (String_1592), _GamePassData.CorrectAns);
                _View.NewScoreRecord.SetActive (true);
                if (_GamePassData.TimeSpan < MyScore.BestTime) {
                    _View.TimeUp.SetActive (true);
                    _View.TimeDown.SetActive (false);
                    _View.NewTimeRecord.SetActive (true);
                } else if (_GamePassData.TimeSpan == MyScore.BestTime) {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (false);
                    _View.NewTimeRecord.SetActive (false);
                } else {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (true);
                    _View.NewTimeRecord.SetActive (false);
                }
                _View.ReTimeAvg.SetActive (true);
                _View.ReTimeAvgText.text = string.Format (R_String.Get (String_1593), _GamePassData.TimeSpan.Minutes, _GamePassData.TimeSpan.Seconds, _GamePassData.TimeSpan.Milliseconds / MsPerHundredth);
            } else if(_GamePassData.CorrectAns == MyScore.AnsNum) {
                _View.ScoreUp.SetActive (false);
                _View.ScoreDown.SetActive (false);
                _View.Record.SetActive (true);
                _View.Record_Ans.text = string.Format (R_String.Get (String_1592), _GamePassData.CorrectAns);
                _View.NewScoreRecord.SetActive (false);
                TimeSpan _RecordTime = TimeSpan.Zero;
                if (_GamePassData.TimeSpan < MyScore.BestTime) {
                    _View.TimeUp.SetActive (true);
                    _View.TimeDown.SetActive (false);
                    _View.NewTimeRecord.SetActive (true);
                    _IsNewTime = true;
                    _RecordTime = _GamePassData.TimeSpan;
                } else if (_GamePassData.TimeSpan == MyScore.BestTime) {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (false);
                    _View.NewTimeRecord.SetActive (false);
                    _RecordTime = _GamePassData.TimeSpan;
                } else {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (true);
                    _View.NewTimeRecord.SetActive (false);
                    _RecordTime = MyScore.BestTime;
                }
                _View.ReTimeAvg.SetActive (true);
                // A record time equal to TimeSpan.MaxValue is shown with the String_1594 text,
                // which takes no arguments, instead of minutes, seconds and hundredths.
                if (_RecordTime == TimeSpan.MaxValue) {
                    _View.ReTimeAvgText.text = string.Format (R_String.Get (String_1594));
                } else {
                    _View.ReTimeAvgText.text = string.Format (R_String.Get (String_1593), _RecordTime.Minutes, _RecordTime.Seconds, _RecordTime.Milliseconds / MsPerHundredth);
                }
            } else {
                // With fewer answers than the record, score down shows, the record line keeps the
                // stored count and best time, and every time marker stays off whichever way the
                // time compares.
                _View.ScoreUp.SetActive (false);
                _View.ScoreDown.SetActive (true);
                _View.Record.SetActive (true);
                _View.Record_Ans.text = string.Format (R_String.Get (String_1592), MyScore.AnsNum);
                _View.NewScoreRecord.SetActive (false);
                _View.NewTimeRecord.SetActive (false);
                if (_GamePassData.TimeSpan < MyScore.BestTime) {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (false);
                } else if (_GamePassData.TimeSpan == MyScore.BestTime) {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (false);
                } else {
                    _View.TimeUp.SetActive (false);
                    _View.TimeDown.SetActive (false);
                }
                _View.ReTimeAvg.SetActive (true);
                if (MyScore.BestTime == TimeSpan.MaxValue) {
                    _View.ReTimeAvgText.text = string.Format (R_String.Get (String_1594));
                } else {
                    _View.ReTimeAvgText.text = string.Format (R_String.Get (String_1593), MyScore.BestTime.Minutes, MyScore.BestTime.Seconds, MyScore.BestTime.Milliseconds / MsPerHundredth);
                }
            }
        }
        // Filled even on the last stage, where OnShowForm hid this widget.
        _View.PlayTime.text = string.Format (R_String.Get (String_1591), _Clearance.GetMarkTime (MyStage));

        _View.Comment.text = string.Format (_Clearance.GetNPCString (_starcount));
        // Saves a one-entry list built from this run. The counts are narrowed to ushort and byte,
        // and AnsRate keeps the integer part of the percentage.
        if (_IsNewTime) {
            Debug.Log ("Clearance Write");
            List<StageScore> _scoreList = new List<StageScore> ();
            StageScore _score = new StageScore ();
            _score.ID = (ushort)MyStage;
            _score.star = (byte)_starcount;
            _score.AnsNum = (byte)_GamePassData.CorrectAns;
            _score.AnsRate = (int)_correctRate;
            _score.BestTime = _GamePassData.TimeSpan;
            _scoreList.Add (_score);
            LevelMain.Instance.PlayerData ((ushort)_scoreList.Count, _scoreList);
        }
    }

    /// <summary>
    /// Hides this form and ParticeUI, shows loading and AboutLevelUI, then sets the chosen stage to
    /// the next ID; e.g. 4 after stage 3.
    /// </summary>
    private void NextStagePress()
    {
        AudioClipManager.Instance.PlaySound (AudioName.UIBtn_A);
        Hide ();
        UIStation.Class<ParticeUI> ().Hide ();
        CommonObject<Loading>.Object.Show (LoadingKind.ReadData, true);
        UIStation.Class<AboutLevelUI> ().Show ();
        LevelMain.Instance.GetPlayerChooseStage = MyStage + 1;
    }
    /// <summary>
    /// Acts only while LevelMainUI exists. Unlike NextStagePress, it leaves GetPlayerChooseStage as
    /// it is.
    /// </summary>
    private void RePlayBtnPress()
    {
        if (UIStation.Exist<LevelMainUI>()) {
            AudioClipManager.Instance.PlaySound (AudioName.UIBtn_A);
            CommonObject<Loading>.Object.Show (LoadingKind.ReadData, true);
            UIStation.Class<ParticeUI> ().Hide ();
            Hide ();
            UIStation.Class<AboutLevelUI> ().Show ();
        }
    }
    /// <summary>
    /// Sets GetReViewBool so the next back press closes this panel instead of the form.
    /// </summary>
    private void ReViewBtnPress()
    {
        Debug.Log ("ReViewBtnPress");
        _View.ReViewPanel.SetActive (true);
        _View.ReViewPanel.GetComponent<OverviewUI> ().LoadData ();
        GetReViewBool = true;
    }
    /// <summary>
    /// Passes ADEnding to AbRequestUI.Show as the callback to run later.
    /// </summary>
    private void WatchVideoBtnPress()
    {
        Debug.Log ("WatchVideoBtnPress");
        AudioClipManager.Instance.PlaySound (AudioName.UIBtn_A);
        UIStation.Class<ParticeUI> ().Hide ();
        Hide ();
        UIStation.Class<AbRequestUI> ().Show (ADEnding);
    }

    /// <summary>
    /// Gives AbRequestUI LevelMain's ADFinished as its ending before calling sendAgree.
    /// </summary>
    private void ADEnding()
    {
        UIStation.Class<AbRequestUI> ().SetEnding (LevelMain.Instance.ADFinished);
        UIStation.Class<AbRequestUI> ().sendAgree ();
    }
    private void LeaderBoardBtnPress()
    {
        Debug.Log ("LeaderBoardBtnPress");
    }
    /// <summary>
    /// Reads the major Android version from SystemInfo.operatingSystem: it strips the prefix, cuts
    /// at the first space and parses the part before the first dot. E.g. "Android OS 7.1.1 API-25"
    /// gives "7.1.1" and then 7. Versions 4 to 7 share a screenshot through the native share
    /// intent. Any other value, including the 0 left by a failed parse, shares a link instead.
    /// </summary>
    private void ShareBtnPress()
    {
        Debug.Log ("ShareBtnPress");
        byte _version = 0;
        string _versionString = SystemInfo.operatingSystem;
        _versionString = _versionString.Replace ("Android OS ", string.Empty);
        int _posE = _versionString.IndexOf (' ');
        _versionString = _versionString.Substring (0, _posE);
        Byte.TryParse (_versionString.Split ('.') [0], out _version);
        if (_version >= 4 && _version <= 7) {
            _View.SharePhoto.SetActive (true);
            // The overlay text is copied from the comment only when it is empty, so text set
            // earlier is kept.
            if (string.IsNullOrEmpty (_View.SharePhotoText.text)) {
                _View.SharePhotoText.text = _View.Comment.text;
            }
            // The overlay is hidden only in the callback, after the screenshot has been taken with
            // it showing.
            StartCoroutine (saveScreenshotToSDCard ((string path) => {
                EtceteraAndroid.shareWithNativeShareIntent (R_String.Get (1607), "主題是...", "請選擇要分享到??", path);
                _View.SharePhoto.SetActive (false);
            }));
        } else {
            FacebookClient.ShareLink (R_String.Get (1607), "主題...", "分享內容...", R_String.Get (7), null, null);
        }
    }

    /// <summary>
    /// Waits for the end of the frame so the screen is fully drawn before ReadPixels copies it. It
    /// then encodes the image as PNG, destroys the texture, writes myStage.png under
    /// persistentDataPath over any earlier file, and passes the path to the callback.
    /// </summary>
    private IEnumerator saveScreenshotToSDCard(Action<string> completionHandler)
    {
        yield return new WaitForEndOfFrame ();
        Texture2D tex = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, false);
        byte[] bytes = tex.EncodeToPNG ();
        Destroy (tex);
        var path = Path.Combine (Application.persistentDataPath, "myStage.png");
        File.WriteAllBytes (path, bytes);
        completionHandler (path);
    }

    public bool GetReViewBool { get { return ReViewBool; } set { ReViewBool = value; } }

    /// <summary>
    /// Back closes the review panel first. With no panel open it closes the form, unless
    /// LevelMainUI reports a level up, in which case nothing happens.
    /// </summary>
    protected override void OnBackPressed()
    {
        if (GetReViewBool) {
            _View.ReViewPanel.SetActive (false);
            GetReViewBool = false;
        } else if (!UIStation.Class<LevelMainUI> ().GetLevelUpBool) {
            BackBtnPress ();
        }
    }
    
    /// <summary>
    /// Guarded by UIStation.Exist. It resets the chosen stage to 0 while hiding this form and
    /// ParticeUI.
    /// </summary>
    private void BackBtnPress()
    {
        if (UIStation.Exist<ClearanceUI>()) {
            AudioClipManager.Instance.PlaySound (AudioName.UIBtn_A);
            Hide ();
            LevelMain.Instance.GetPlayerChooseStage = 0;
            UIStation.Class<ParticeUI>().Hide ();
        }
    }

    /// <summary>
    /// Called at the end of OnShowForm, after SetUI. On a level up it mutes the star sounds, shows
    /// the level-up panel and plays sound 20; otherwise it hides the panel and plays sound 16.
    /// </summary>
    public void LevelUp()
    {
        bool _isLevelUp = UIStation.Class<LevelMainUI> ().GetLevelUpBool;
        if (_isLevelUp) {
            Debug.Log ("升等啦~!");
            for (int index = 0; index < _View.eu_StarSound.Length; index++) {
                _View.eu_StarSound [index].enabled = false;
            }
            _View.LevelUpPanel.SetActive (true);
            _View.LevelUpPanel.GetComponent<LevelUp> ().SetUI ();
            LVData _lvData = UIStation.Class<LevelMainUI> ().GetLVData;
            // The gain across a level boundary is what was left to the next level's Finish_EXP
            // plus the experience held now. E.g. Finish_EXP 100, HistoryExp 80 and NowExp 15 give
            // 100 - 80 + 15 = 35.
            uint _finishExp = TableData.GetData<R_Level> (_lvData.HistoryLV + 1).Finish_EXP;
            Debug.Log("HistoryFinishedExp : " + _finishExp);
            _View.ExpGet.text = string.Format (R_String.Get (String_1608), (_finishExp - _lvData.HistoryExp + _lvData.NowExp));
            AudioClipManager.Instance.PlaySound (20);
        } else {
            Debug.Log ("沒升等~!");
            _View.LevelUpPanel.SetActive (false);
            LVData _lvData = UIStation.Class<LevelMainUI> ().GetLVData;
            // Without a level up the gain is the plain difference; e.g. NowExp 60 minus HistoryExp
            // 45 gives 15.
            _View.ExpGet.text = string.Format (R_String.Get (String_1608), (_lvData.NowExp - _lvData.HistoryExp));
            AudioClipManager.Instance.PlaySound (16);
        }
    }
}
