/*
 * Stage detail screen shown before a stage is played. On show it reads the chosen stage's saved
 * score and its R_Stage row, then fills stars, question count, time limit, allowed mistakes, best
 * record and remaining attempts. The remaining-attempt count decides whether the start button or
 * the watch-video button appears. Start sends the stage ID through PlayerControl, marks the player
 * as Playing and opens ParticeUI. Watch-video hands off to AbRequestUI.
 */
using UnityEngine;
using System;

public class AboutLevelUI : UIController
{
    AboutLevelView _View;
    AboutLevel _AboutLevel;

       
    int MyStage;
    StageScore MyScore;
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<AboutLevelView>();
        _View.BackButtton.onClick.AddListener(BackBtnPress);
        _View.StartPlayingButtton.onClick.AddListener(StartPlayingBtnPress);
        _View.WatchVideoButtton.onClick.AddListener(WatchVideoBtnPress);

        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    void OnShowForm()
    {
        // The coroutine hides the loading overlay half a second later, separately from the
        // synchronous fill below.
        StartCoroutine(WaitSecCloseLoading());
        _AboutLevel = AboutLevel.Instance;
        MyScore = LevelMain.Instance.GetStageScoreData(LevelMain.Instance.GetPlayerChooseStage);
        MyStage = MyScore.ID;

        SetUI();
    }

    System.Collections.IEnumerator WaitSecCloseLoading()
    {
        yield return new WaitForSeconds(0.5f);
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
    }

    void OnHideForm() {      
    }

    void SetUI()
    {
        //關卡上方
        _View.StageNum.text = string.Format(R_String.Get(1526), MyStage);

        LevelMain.Instance.SaveHistoryData = MyScore;


        int Star = MyScore.star;
        // Activates the leading star objects up to the earned count. With star 2 and three
        // objects, indexes 0 and 1 show and index 2 hides.
        for (int i = 0; i < _View.Star.Length; i++)
        {
            if (i <= Star - 1)
            {
                _View.Star[i].SetActive(true);
            }
            else
            {
                _View.Star[i].SetActive(false);
            }           
        }

        //中間上方
        _View.TotalQuestion.text = TableData.GetData<R_Stage>(MyStage).TotalQuestion.ToString();

        // Splits the limit into minutes and seconds without zero padding. For example, Time_Sec
        // 125 gives "2" and "5".
        int Min = TableData.GetData<R_Stage>(MyStage).Time_Sec / 60;
        int Sec = TableData.GetData<R_Stage>(MyStage).Time_Sec % 60;

        _View.TotalTime_Min.text = Min.ToString();
        _View.TotalTime_Sec.text = Sec.ToString();

        int ErrorNum = TableData.GetData<R_Stage>(MyStage).LifeTime;
        // A LifeTime of 9 switches to alternate label strings and leaves the number empty.
        // Otherwise the shown count is LifeTime + 1, so 2 shows "3".
        if (ErrorNum == 9)
        {
            _View.ErrorNum_1.text = R_String.Get(1545);
            _View.ErrorNum_2.text = R_String.Get(1546);
            _View.ErrorNum.text = string.Empty;
        }
        else
        {
            _View.ErrorNum.text = (ErrorNum + 1).ToString();
            _View.ErrorNum_1.text = R_String.Get(1532);
            _View.ErrorNum_2.text = R_String.Get(1542);
        }

        //最佳挑戰紀錄
        if (MyScore.star == 0)
        {
            // Zero stars is treated as no recorded attempt, so the best-record group stays hidden.
            _View.NOBestScore.gameObject.SetActive(true);
            _View.BestScoreGroup.gameObject.SetActive(false);
        }
        else
        {
            _View.BestScoreGroup.gameObject.SetActive(true);
            _View.BestScore.text = MyScore.AnsNum.ToString();
            _View.CorrectRate.text = MyScore.AnsRate + "%";

            // TimeSpan.MaxValue gets a fixed string. Otherwise minutes, seconds and hundredths are
            // padded to two digits: 1:05.347 gives 01, 05, 34. Hours are dropped.
            if (MyScore.BestTime == TimeSpan.MaxValue)
            {
                _View.BestTime.text = string.Format(R_String.Get(1544));
            }
            else
            {
                string m = String.Format("{0:00}", MyScore.BestTime.Minutes);
                string s = String.Format("{0:00}", MyScore.BestTime.Seconds);
                string ms = String.Format("{0:00}", MyScore.BestTime.Milliseconds / 10);
                _View.BestTime.text = string.Format(R_String.Get(1584), m, s, ms);
            }
        }

        //剩餘Ａ卷數量
        int RemainNum = _AboutLevel.GetMarkTime(MyStage);
        Debug.Log("PlayTime : " + RemainNum);
        // With no attempts left, a set AD flag on the score grants one extra attempt.
        // StartPlayingBtnPress clears that flag so the bonus is used once.
        if (RemainNum == 0)
        {
            Debug.Log("MyScore.AD : " + MyScore.AD);
            if (MyScore.AD == true)
            {
                RemainNum += 1;
            }
        }
        _View.LastNum.text = string.Format(R_String.Get(1540), RemainNum);



        //下方按鈕顯示狀態
        if (RemainNum > 0)
        {
            // Any remaining attempt shows only the start group. Zero shows the watch-video button
            // and its description instead.
            _View.StartPlayingGroup.SetActive(true);
            _View.WatchVideoGroup.SetActive(false);
            _View.WatchVideoDescriptionGroup.SetActive(false);
        }
        else
        {
            _View.StartPlayingGroup.SetActive(false);
            _View.WatchVideoGroup.SetActive(true);
            _View.WatchVideoDescriptionGroup.SetActive(true);
        }
    }

    void StartPlayingBtnPress()
    {
        // Once the state below becomes Playing, repeat presses do nothing.
        if (LevelMain.Instance.GetPlayerState == PlayerState.NotPlaying)
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            Hide();
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);        
                        
            PlayerControl.CurrentControl.Send_EnterStageID((ushort)MyStage);
            MyScore.AD = false;

            TopicData.Instance.stageNumber = MyStage;
            UIStation.Class<ParticeUI>().Show();

            LevelMain.Instance.GetPlayerState = PlayerState.Playing;
       
            LVData GetLVData = new LVData();
            GetLVData.NowLV = 0;
            GetLVData.NowExp = 0;
            GetLVData.HistoryLV = 0;
            GetLVData.HistoryExp = 0;

            UIStation.Class<LevelMainUI>().GetLVData = GetLVData;
            UIStation.Class<LevelMainUI>().GetLevelUpBool = false;
        }        
    }
    
    void WatchVideoBtnPress()
    {
        Debug.Log("WatchVideoBtnPress");
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        Hide();
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);

   
        // ADEnding is passed as the callback; it hides the loading overlay, sets
        // LevelMain.ADFinished as the ending and sends agreement.
        UIStation.Class<AbRequestUI>().Show(ADEnding);
       
    }

    void ADEnding()
    {
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
        UIStation.Class<AbRequestUI>().SetEnding(LevelMain.Instance.ADFinished);
        UIStation.Class<AbRequestUI>().sendAgree();
    }
	
    void BackBtnPress()
    {
        // Acts only while this form exists in UIStation. Leaving resets the chosen stage to 0.
        if (UIStation.Exist<AboutLevelUI>())
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            Hide();
            LevelMain.Instance.GetPlayerChooseStage = 0;
        }
    } 

    protected override void OnBackPressed()
    {
        BackBtnPress();
    }    
}
