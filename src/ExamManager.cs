/*
 * Keeps this client's exam state: the joined stage, the question list with its current index, and
 * the answers given. Questions come either from a random draw over the exam table or from the
 * server through SetQuestList and SetQuestData. Server callbacks are ignored unless InStage is
 * true and the stage ID matches. ExamStart sets the mode and shows ExaminationUI, and
 * UpdateStageInfo pauses or resumes that UI. The end methods clear the list, then open the
 * transcript or send the answers.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// R端考試管理器
/// </summary>
public class ExamManager
{
    private static ExamManager _instance;
    // 集合s
    private List<R_Exam> r_ExamData = new List<R_Exam>();
    /// <summary>
    /// ClientModeSetting reads row 0 as the question count and row 1 as the seconds per question,
    /// so at least two rows are needed.
    /// </summary>
    private List<R_Setting> SettingData = new List<R_Setting>();
    public List<ExamData> ExamList = new List<ExamData>();
    private List<R_Exam> TmpList = new List<R_Exam>();
    private List<AnsData> PointList = new List<AnsData>();
    /// <summary>
    /// Can reach ExamList.Count after NextStage, and NowData then returns an empty ExamData.
    /// </summary>
    private int NowQuestIdx = 0;
    // 題目模式
    private ExamMode _mode;
    // 我的場次
    private ushort _mySession = 0;
    public StageInfo _info;
    // 遊戲開始
    private bool GameStart = false;

    private ExamManager()
    {
        Init();
    }
    public static ExamManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ExamManager();
            return _instance;
        }
    }
    /// <summary>
    /// 是否可加入遊戲
    /// </summary>
    public bool CanJoin
    {
        get
        {
            // Status 1 or 2 allows joining. UpdateStageInfo treats 4 as paused and resumes on 2 or
            // 3.
            return (_info.Status == 1 || _info.Status == 2);
        }
    }
    /// <summary>
    /// 遊戲是否已開始
    /// </summary>
    public bool GameIsStart
    {
        get
        {
            return GameStart;
        }
    }
    /// <summary>
    /// 連線時分配我的進入場次
    /// </summary>
    public ushort Session
    {
        get
        {
            return _mySession;
        }
    }
    public int NowQuest
    {
        get
        {
            return NowData.dat.ID;
        }
    }
    public ExamMode NowExamMode
    {
        get
        {
            return _mode;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        r_ExamData = TableData.GetList<R_Exam>();
        SettingData = TableData.GetList<R_Setting>();
        _info = new StageInfo();
    }
    /// <summary>
    /// 讀取模式資料
    /// </summary>
    /// <param name="iMode"></param>
    public void ExamStart(ExamMode iMode)
    {
        // Set first, because ExaminationUI.Create passes NowExamMode to QuestionMain.Init.
        _mode = iMode;
        GameStart = true;

        // OneLifeOneStageDescount and any unlisted mode draw questions locally. The four GS modes
        // only reset the index, because the server supplies their questions.
        switch (iMode)
        {
            case ExamMode.OneLifeOneStageDescount:
                {
                    ClientModeSetting();
                }
                break;
            case ExamMode.GSControlStageToEnd:
                {
                    GSModeInit();
                }
                break;
            case ExamMode.GSControlStageOneLife:
                {
                    GSModeInit();
                }
                break;
            case ExamMode.GSControlStageManual:
                {
                    GSModeInit();
                }
                break;
            case ExamMode.GSControlStageAuto:
                {
                    GSModeInit();
                }
                break;
            default:
                {
                    ClientModeSetting();
                }
                break;
        }
        UIStation.Class<ExaminationUI>().Show();
    }
    public void UpdateStageInfo(StageInfo stageinfo)
    {
        if (UIStation.Exist<ExaminationUI>())
        {
            // Both branches compare against the old _info, which is replaced only at the end.
            // Example: old status 4, new status 2, and the session equals the old ID, so Play
            // runs.
            if (stageinfo.Status == 4 && _mySession == _info.ID) // 場次暫停
            {
                UIStation.Class<ExaminationUI>()._main.Pause();
            }
            else if ((stageinfo.Status == 2 || stageinfo.Status == 3) // 開放人數 || 強制開放
                    && _mySession == _info.ID && _info.Status == 4)
            {
                UIStation.Class<ExaminationUI>()._main.Play();
            }
        }
        _info = stageinfo;
    }
    /// <summary>
    /// 我參加了遊戲
    /// </summary>
    public void ParticipateStage()
    {
        _mySession = _info.ID;
    }
    /// <summary>
    /// 我放棄了遊戲
    /// </summary>
    public void AbandonStage()
    {
        _mySession = 0;
    }
    /// <summary>
    /// 是否已在遊戲中
    /// </summary>
    public bool InStage
    {
        get
        {
            // 0 means not joined, so the server handlers drop data until ParticipateStage copies a
            // nonzero stage ID.
            return _mySession != 0;
        }
    }
    /// <summary>
    /// 遠端模式值初始化
    /// </summary>
    private void GSModeInit()
    {
        NowQuestIdx = 0;
    }
    /// <summary>
    /// 遠端顯示題目完畢 :D
    /// </summary>
    /// <param name="_transData"></param>
    public void GSEndQuest(ushort stageID, TranscriptsData _transData)
    {
        if (!InStage)
            return;
        if (stageID != _mySession)
            return;
        GameStart = false;
        ExamList.Clear();
        // Kinds 1 and 2 end through the UI's closing animation, and other kinds open the
        // transcript at once.
        switch (_info.Kind)
        {
            case 1:
            case 2:
                UIStation.Class<ExaminationUI>().EndExam(_transData);
                break;
            default:
                Transcripts.Instance.Open(_transData);
                break;
        }
    }
    /// <summary>
    /// 遠端單筆題目資料
    /// </summary>
    /// <param name="_data"></param>
    public void SetQuestData(ushort stageID, ExamData _data)
    {
        if (!InStage)
            return;
        if (stageID != _mySession)
            return;
        ExamList.Add(_data);
        // The newest question becomes current. On the first question the list normally holds only
        // this entry, so the reset to 0 in GSModeInit still points at it.
        NowQuestIdx = ExamList.Count - 1;
        if (!GameStart)
        {
            // 初次進入遊戲 第一題來了關掉等待畫面
            Announcemen.Instance.CloseUI();
            // Only kinds 2 and 1 start a mode here. For other kinds the question is stored but
            // nothing starts.
            switch (_info.Kind)//Kind Model
            {
                case 2:
                    ExamStart(ExamMode.GSControlStageManual);
                    break;
                case 1:
                    ExamStart(ExamMode.GSControlStageAuto);
                    break;
            }
        }
        else
        {
            UIStation.Class<ExaminationUI>().DoQuestNext();
        }
    }
    /// <summary>
    /// 遠端題目清單資料
    /// </summary>
    /// <param name="_dataList"></param>
    public void SetQuestList(ushort stageID, List<ExamData> _dataList)
    {
        if (!InStage)
            return;
        if (stageID != _mySession)
            return;
        ExamList.Clear();
        ExamList.AddRange(_dataList);
        PointList.Clear();
        // Other kinds keep the list without starting a mode.
        switch (_info.Kind)
        {
            case 1:
                ExamStart(ExamMode.GSControlStageToEnd);
                break;

            case 3:
                ExamStart(ExamMode.GSControlStageOneLife);
                break;
        }
    }
    /// <summary>
    /// 本地模式設定
    /// </summary>
    private void ClientModeSetting()
    {
        TmpList.Clear();
        ExamList.Clear();
        PointList.Clear();
        TmpList.AddRange(r_ExamData);
        // Each pick is removed from TmpList, so the drawn questions are distinct and the count
        // must not exceed the table size. Example: 10 rows and Val 3 pick from 10, then 9, then 8
        // rows, numbered 1 to 3.
        for (int i = 0; i < SettingData[0].Val; i++)
        {
            ExamData _item = new ExamData();
            int ran = UnityEngine.Random.Range(0, TmpList.Count);
            _item.dat = TmpList[ran];
            _item.dat.ID = (byte)(i + 1); // 設定 exam 表的 編號
            _item.Sec = (byte)SettingData[1].Val;
            // Gives 1 or 2, and always 1 when one row is left.
            _item.Loc = (byte)((UnityEngine.Random.Range(0, TmpList.Count) % 2) + 1);
            ExamList.Add(_item);
            TmpList.RemoveAt(ran);
        }
        NowQuestIdx = 0;
    }
    /// <summary>
    /// 是否最後一題
    /// </summary>
    public bool LastQuest
    {
        get
        {
            return (NowQuestIdx == ExamList.Count - 1);
        }
    }
    /// <summary>
    /// 顯示用現在題目
    /// </summary>
    public ExamData NowData
    {
        get
        {
            if (NowQuestIdx >= ExamList.Count)
                return new ExamData();
            return ExamList[NowQuestIdx];
        }
    }
    /// <summary>
    /// 設定點數資料
    /// </summary>
    /// <param name="iAnsData"></param>
    public void SetAnsData(AnsData iAnsData)
    {
        // One answer a question: in GSControlStageToEnd both the click and the mode's Judge store it.
        PointList.RemoveAll(a => a.QuestIndex == iAnsData.QuestIndex);
        // Removing before appending keeps only the latest answer per question and moves that
        // question to the end.
        PointList.Add(iAnsData);
    }
    public void SendGSData(AnsData iAnsData)
    {
        // Seconds go out as milliseconds: 2.5 becomes 2500. The ushort field holds at most 65535.
        PlayerControl.CurrentControl.SendQuestData(
            (ushort)iAnsData.QuestIndex,
            (byte)iAnsData.Ans,
            (ushort)(iAnsData.AnsSec * 1000f));
    }
    /// <summary>
    /// R端控制下一題目
    /// </summary>
    public void NextStage()
    {
        // Example: with 3 questions, index 2 becomes 3 and then stays there. LastQuest is then
        // false.
        if (NowQuestIdx < ExamList.Count)
        {
            NowQuestIdx++;
        }
    }
    public void EndStage(TranscriptsData endData)
    {
        GameStart = false;
        Transcripts.Instance.Open(endData);
        ExamList.Clear();
    }
    public void EndListStage()
    {
        GameStart = false;
        // PointList is kept until the next SetQuestList or local draw clears it.
        PlayerControl.CurrentControl.Send_QuestList(PointList);
        ExamList.Clear();
    }
}
