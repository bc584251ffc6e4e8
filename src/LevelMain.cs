/*
 * Holds the player's stage progress in a lazily created singleton: per-stage scores, the current
 * unlocked stage, the chosen stage and the leaderboard. PlayerData is the entry point. Its first
 * call after creation or Clear loads the whole score list, derives rate and stars for each entry
 * and reads best times from PlayerPrefs. Later calls merge one updated stage, write the times back
 * and refresh LevelMainUI. GetStartCount turns a correct-answer count into stars from the R_Stage
 * thresholds, and LevelMainStage and LevelMainUI read this state to build the stage grid and
 * header.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelMain
{
    private static LevelMain _instance;
    /// <summary>
    /// Highest stage the player may enter; PlayerData sets it to one past the scored stages, and
    /// GetStageScoreData and LevelMainStage compare stage numbers against it.
    /// </summary>
    private int PlayerNowStage = 1;
    private int PlayerChooseStage;
    private int MaxStage;
    /// <summary>
    /// Rows at or past this count divided by 10 get the closed overlay in LevelMainStage; with 50,
    /// rows from index 5 (stages 51 to 60) onward.
    /// </summary>
    private int OpenStage = 50;
    private PlayerState _PlayerState;
    private PlayerAnsData _PlayerAnsData;
    private List<StageScore> StageScoreList = new List<StageScore>();
    private List<LeaderBoardData01> LeaderBoardList_01 = new List<LeaderBoardData01>();
    private StageScore HistoryData = new StageScore();
    private string[] LV_Array = new string[]{
        "twd_70"
    };
    /// <summary>
    /// True until PlayerData has done its full load; Clear sets it again so the next call reloads
    /// everything.
    /// </summary>
    private bool CheckFirstData;

    public static LevelMain Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelMain();

            }

            return _instance;
        }

    }

    public void Clear()
    {
        CheckFirstData = true;
    }

    private LevelMain()
    {
        Init();
    }

    private void Init()
    {
        CheckFirstData = true;
        // MaxStage is the stage table's row count and caps GetPlayerChooseStage.
        GetMaxStage = TableData.GetList<R_Stage>().Count;
    }

    public void PlayerData(ushort NowStage, List<StageScore> List)    // 開啟LevelMain獲取玩家資料並存入單機資料和單機讀取
    {
        Debug.Log("CheckFirstData : " + CheckFirstData);
        if (CheckFirstData)
        {
            // The caller's list itself becomes the stored list, and 12 entries make stage 13 the
            // current one.
            StageScoreList = List;

            // 當前章節
            PlayerNowStage = StageScoreList.Count + 1;

            for (int i = 0; i < StageScoreList.Count; i++)
            {
                // 得到成績
                double rate = Math.Round(((float)StageScoreList[i].AnsNum / (float)TableData.GetData<R_Stage>(StageScoreList[i].ID).TotalQuestion), 2) * 100;   // 得分率                
                // The rate above is rounded to two places before scaling, so 7 of 9 correct gives
                // 0.78 and then 78.
                StageScoreList[i].AnsRate = (int)Math.Round(rate);

                // 得到星等
                StageScoreList[i].star = GetStartCount(StageScoreList[i].AnsNum, StageScoreList[i].ID);

                // Any ad flag set by ADFinished is cleared whenever scores are loaded or updated.
                StageScoreList[i].AD = false;

                Debug.Log(string.Format("PlayerData 1 ID : {0} / AnsNum : {1} / star : {2} / AnsRate : {3} / BestTime : {4}", StageScoreList[i].ID, StageScoreList[i].AnsNum, StageScoreList[i].star, StageScoreList[i].AnsRate, StageScoreList[i].BestTime));
            }
            // Must run after StageScoreList is assigned, since GetStageTime works over that list.
            GetStageTime(); // 讀取時間

            CheckFirstData = false;
        }
        else
        {
            // 當前章節
            if (PlayerNowStage == List[0].ID)
                PlayerNowStage = List[0].ID + 1;

            // Later calls use only the first element, which must exist. The stored entry with the
            // same ID is replaced by it and gets its rate, stars and the best time from Clearance
            // pass data; if no entry matches, nothing is stored, though the current stage may
            // still have moved on.
            for (int i = 0; i < StageScoreList.Count; i++)
            {
                if (StageScoreList[i].ID == List[0].ID)
                {
                    StageScoreList[i] = List[0];

                    // 得到成績
                    double rate = Math.Round(((float)StageScoreList[i].AnsNum / (float)TableData.GetData<R_Stage>(StageScoreList[i].ID).TotalQuestion), 2) * 100;   // 得分率                
                    StageScoreList[i].AnsRate = (int)Math.Round(rate);

                    // 得到星等
                    StageScoreList[i].star = GetStartCount(StageScoreList[i].AnsNum, StageScoreList[i].ID);

                    // 得到時間
                    StageScoreList[i].BestTime = Clearance.Instance.PassData.TimeSpan;

                    StageScoreList[i].AD = false;
                }

                Debug.Log(string.Format("PlayerData 2 ID : {0} / AnsNum : {1} / star : {2} / AnsRate : {3} / BestTime : {4}", StageScoreList[i].ID, StageScoreList[i].AnsNum, StageScoreList[i].star, StageScoreList[i].AnsRate, StageScoreList[i].BestTime));
            }
            WriteStageTime(); // 儲存時間
            // Rebuilds the stage screen from the updated list.
            UIStation.Class<LevelMainUI>().ResetUI();
        }
    }

    /// <summary>
    /// Stores best times in PlayerPrefs, each entry written as minutes:seconds:milliseconds plus a
    /// slash, in list order. Hours and larger parts are not written, and TimeSpan.MaxValue, meaning
    /// no time yet, becomes 0:0:0. Keys run from 0 to Count/100, so 150 entries give two keys, and
    /// each key holds every entry.
    /// </summary>
    private void WriteStageTime()
    {
        Debug.Log("WriteStageTime");
        for (int j = 0; j < StageScoreList.Count / 100 + 1; j++)
        {
            // String concatenation puts j and 1 side by side, so j = 0 gives -TWD_Stage01-0100 and
            // j = 1 gives -TWD_Stage11-1100; GetStageTime builds the same text.
            string Key = (PlayerControl.CurrentControl.PlayerData.CardID + "-TWD_Stage" + j + 1 + "-" + j + 100).ToString();
            string Value = string.Empty;
            for (int i = 0; i < StageScoreList.Count; i++)
            {
                if (StageScoreList[i].BestTime == TimeSpan.MaxValue)
                {
                    Value += "0:0:0/";
                }
                else
                {
                    Value += StageScoreList[i].BestTime.Minutes + ":" + StageScoreList[i].BestTime.Seconds + ":" + StageScoreList[i].BestTime.Milliseconds + "/";
                }
            }
            PlayerPrefs.SetString(Key, Value);
            Debug.Log("WriteStageTime Str : " + Value);
        }
    }
    /// <summary>
    /// Reverse of WriteStageTime: a missing key sets every entry to TimeSpan.MaxValue, otherwise
    /// the i-th slash-separated part fills the i-th entry.
    /// </summary>
    private void GetStageTime()
    {
        for (int j = 0; j < StageScoreList.Count / 100 + 1; j++)
        {
            if (PlayerPrefs.HasKey(PlayerControl.CurrentControl.PlayerData.CardID + "-TWD_Stage" + j + 1 + "-" + j + 100)) // 檢查儲存資訊
            {
                string Value = PlayerPrefs.GetString((PlayerControl.CurrentControl.PlayerData.CardID + "-TWD_Stage" + j + 1 + "-" + j + 100).ToString());
                // The trailing slash leaves an empty last part, so N stored times split into N + 1
                // parts and entries at index N or above get no time.
                string[] StrArray = Value.Split(new char[] { '/' });
                for (int i = 0; i < StageScoreList.Count; i++)
                {
                    // An empty string splits into a single empty part, meaning nothing was stored.
                    if (StrArray.Length == 1 && string.IsNullOrEmpty(StrArray[0]))
                    {
                        StageScoreList[i].BestTime = TimeSpan.MaxValue;
                    }
                    else
                    {
                        if (StrArray.Length - 1 <= i)
                        {
                            StageScoreList[i].BestTime = TimeSpan.MaxValue;
                        }
                        else
                        {
                            string[] TimeStr = new string[] { };
                            if (!string.IsNullOrEmpty(StrArray[i]))
                            {
                                TimeStr = StrArray[i].Split(new char[] { ':' });
                            }

                            // 0:0:0 reads back as no time, matching what WriteStageTime writes for
                            // MaxValue.
                            if ((TimeStr[0] == "0" && TimeStr[1] == "0" && TimeStr[2] == "0") || string.IsNullOrEmpty(StrArray[i]))
                            {
                                StageScoreList[i].BestTime = TimeSpan.MaxValue;
                            }
                            else
                            {
                                // Parts add up as minutes, seconds and milliseconds, so 1:5:250
                                // gives 1 minute 5.25 seconds.
                                StageScoreList[i].BestTime = TimeSpan.FromMinutes(double.Parse(TimeStr[0])) + TimeSpan.FromSeconds(double.Parse(TimeStr[1])) + TimeSpan.FromMilliseconds(double.Parse(TimeStr[2]));
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < StageScoreList.Count; i++)
                {
                    StageScoreList[i].BestTime = TimeSpan.MaxValue;
                }
            }
        }
    }

    /// <summary>
    /// Counts stars by walking the stage's five thresholds in order and stopping at the first one
    /// not reached, so the result is 0 to 5. A fourth or fifth threshold of 0 counts as absent and
    /// stops the count. Example: thresholds 3, 6, 9, 0, 0 give 2 stars for 7 correct and 3 stars
    /// for 12.
    /// </summary>
    public int GetStartCount(int CorrectAns, int ID)
    {
        // 計算星數 最低得分
        double TotalAns = TableData.GetData<R_Stage>(ID).TotalQuestion;
        double star_1 = TableData.GetData<R_Stage>(ID).StarGet_1;
        double star_2 = TableData.GetData<R_Stage>(ID).StarGet_2;
        double star_3 = TableData.GetData<R_Stage>(ID).StarGet_3;
        double star_4 = TableData.GetData<R_Stage>(ID).StarGet_4;
        double star_5 = TableData.GetData<R_Stage>(ID).StarGet_5;

        int star = 0;
        if (star_1 <= CorrectAns)
        {
            star += 1;
            if (star_2 <= CorrectAns)
            {
                star += 1;
                if (star_3 <= CorrectAns)
                {
                    star += 1;
                    if (star_4 <= CorrectAns && TableData.GetData<R_Stage>(ID).StarGet_4 != 0)
                    {
                        star += 1;
                        if (star_5 <= CorrectAns && TableData.GetData<R_Stage>(ID).StarGet_5 != 0)
                        {
                            star += 1;
                        }
                    }
                }
            }
        }
        return star;
    }

    public int GetPlayerNowStage
    {
        get { return PlayerNowStage; }

    }

    public int GetPlayerChooseStage
    {
        get { return PlayerChooseStage; }
        // Values above MaxStage are ignored and the previous choice is kept.
        set { if (value <= GetMaxStage) PlayerChooseStage = value; }

    }

    public StageScore SaveHistoryData
    {
        get { return HistoryData; }
        set
        {
            // The given object itself is kept as the history entry.
            HistoryData = value;
            Debug.Log(string.Format("HistoryData ID : {0} / AnsNum : {1} / star : {2} / AnsRate : {3} / BestTime : {4}", HistoryData.ID, HistoryData.AnsNum, HistoryData.star, HistoryData.AnsRate, HistoryData.BestTime));
            Debug.Log("PlayerChooseStage : " + PlayerChooseStage);
        }
    }

    public int GetStageCount
    {
        // Each scroll row holds 10 stages, so a 95-stage table gives 10 rows, the last one with 5
        // stages.
        get { return (TableData.GetList<R_Stage>().Count + 9) / 10; }
    }

    public int GetMaxStage
    {
        get { return MaxStage; }
        set { MaxStage = value; }
    }

    public PlayerState GetPlayerState
    {
        get { return _PlayerState; }
        set { _PlayerState = value; }
    }

    public PlayerAnsData GetPlayerAnsData
    {
        get { return _PlayerAnsData; }
        set { _PlayerAnsData = value; }
    }

    public int GetOpenStage
    {
        get { return OpenStage; }
        set { OpenStage = value; }
    }

    //排行榜
    public List<LeaderBoardData01> GetLeaderBoard01
    {
        get { return LeaderBoardList_01; }
        set
        {
            // A new list refreshes the stage screen when it is open, so the first-place panel
            // shows the new leader.
            LeaderBoardList_01 = value;

            if (UIStation.Exist<LevelMainUI>())
                UIStation.Class<LevelMainUI>().ResetUI();
        }

    }

    public List<StageScore> GetStageScoreList
    {
        get { return StageScoreList; }
    }

    public LeaderBoardData01 GetFirstPeople
    {
        get
        {
            // Needs at least one leaderboard entry. A first entry with CardID 0 means no leader,
            // so a fresh entry is built from the current player with totals from StaticSignCount
            // counters 106 and 103; otherwise the stored first entry itself is returned.
            LeaderBoardData01 FirstPeople = new LeaderBoardData01();
            if (LeaderBoardList_01[0].CardID == 0)//無冠軍者預設為個人
            {
                FirstPeople.Rank = 1;
                FirstPeople.CardID = PlayerControl.CurrentControl.PlayerData.CardID;
                FirstPeople.Name = PlayerControl.CurrentControl.PlayerData.Name;
                FirstPeople.LV = PlayerControl.CurrentControl.PlayerData.Lv;
                FirstPeople.Total3Star = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(106);
                FirstPeople.TotalPass = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(103);
                FirstPeople.TotalAns = GetPlayerAnsData.CrroctAns;
            }
            else
            {
                FirstPeople = LeaderBoardList_01[0];
            }

            return FirstPeople;
        }
    }

    /// <summary>
    /// Returns the stored entry for a stage or, when there is none, a zero-score placeholder with
    /// no time. Only the placeholder for the current stage is stored, so the newest unlocked stage
    /// gains an entry while other stages stay unrecorded.
    /// </summary>
    public StageScore GetStageScoreData(int Stage)
    {
        for (int i = 0; i < StageScoreList.Count; i++)
        {
            if (StageScoreList[i].ID == Stage)
            {
                return StageScoreList[i];
            }
        }
        StageScore NewStageScore = new StageScore();
        NewStageScore.ID = Stage;
        NewStageScore.star = 0;
        NewStageScore.AnsNum = 0;
        NewStageScore.AnsRate = 0;
        NewStageScore.BestTime = TimeSpan.MaxValue;

        if (Stage == PlayerNowStage)
            AddStageScoreData(NewStageScore);

        return NewStageScore;
    }

    /// <summary>
    /// Maps a 1-based stage number to a list position, so stage 1 reads element 0.
    /// </summary>
    public R_Stage GetR_Stage(int Stage)
    {
        return TableData.GetList<R_Stage>()[Stage - 1];
    }

    /// <summary>
    /// Replaces the entry with the same ID or appends when none matches, keeping IDs unique.
    /// </summary>
    public void AddStageScoreData(StageScore Data)
    {
        for (int i = 0; i < StageScoreList.Count; i++)
        {
            if (StageScoreList[i].ID == Data.ID)
            {
                StageScoreList[i] = Data;
                return;
            }
        }
        StageScoreList.Add(Data);
    }

    /// <summary>
    /// Reports the chosen stage, flags its stored entry as ad-watched until the next PlayerData
    /// call, and reopens AboutLevelUI.
    /// </summary>
    public void ADFinished()
    {
        PlayerControl.CurrentControl.Send_ADStageID((ushort)PlayerChooseStage);

        for (int i = 0; i < StageScoreList.Count; i++)
        {
            if (StageScoreList[i].ID == PlayerChooseStage)
            {
                StageScoreList[i].AD = true;
            }
        }
        UIStation.Class<AboutLevelUI>().Show();
    }

    /// <summary>
    /// LV is not used; the single title sprite name is returned for every level.
    /// </summary>
    public string GetTitalImage(int LV)
    {
        return LV_Array[0];
    }
}
