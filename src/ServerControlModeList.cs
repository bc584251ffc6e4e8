/// <summary>
/// GS多關模式
/// </summary>
public class ServerControlModeList : IStageMode
{
    ExamData _data;
    bool _secReset;
    int _lifeNum;
    int _sec;
    float _waitSec;
    bool _nextStage;
    bool _EndStage;
    bool _descount;
    bool _countTime = true;
    bool _correct;

    int CorrectNum;
    float countSec;

    public bool GoNextStage { get { return _nextStage; } }

    public bool GoEndStage { get { return _EndStage; } }

    public bool CountTime { get { return _countTime; } }

    public bool Descount { get { return _descount; } }

    public bool SecReset { get { return _secReset; } }

    public bool Correct { get { return _correct; } }

    /// <summary>
    /// Same count-down as the other modes: from 3 it gives 3, 2, 1, then 0.
    /// </summary>
    public int StageSecond { get { return _sec == 0 ? 0 : _sec--; } }

    public float WaitSec { get { return _waitSec; } }

    public ExamData Data { get { return _data; } }

    void IStageMode.Enter()
    {
        _secReset = true;
        _nextStage = false;
        _EndStage = false;
        _descount = true;
        _correct = false;
        _lifeNum = 0;
        countSec = 0;
        CorrectNum = 0;

        _data = ExamManager.Instance.NowData;
        _sec = _data.Sec;
        _waitSec = TableData.GetData<R_Setting>((int)DisplayTypes.Interval).Val / 10f; //等待轉場時間
    }

    /// <summary>
    /// QuestionMain calls this once per round in this mode: on the click, or at timeout when no
    /// click came for the current quest.
    /// </summary>
    void IStageMode.Judge(float iSec, byte iAns)
    {
        // Elapsed time: Sec 10 with 4 left gives 6.
        countSec = (_data.Sec * 100 - iSec * 100f) / 100f;
        // Counts every judged answer, right or wrong.
        CorrectNum++;
        AnsData _ans = new AnsData();
        _ans.QuestIndex = _data.dat.ID;
        _ans.Ans = iAns;
        _ans.AnsSec = countSec;

        if (iAns == _data.Loc)
        {
            _correct = true;
        }
        // Stored through SetAnsData rather than sent with SendGSData.
        ExamManager.Instance.SetAnsData(_ans);
        // On the last quest the run ends instead of moving on, so DoAnsProcess goes to GameEnd.
        if (ExamManager.Instance.LastQuest)
        {
            _EndStage = true;
        }
        else
        {
            _nextStage = true;

        }
    }

    /// <summary>
    /// Moves ExamManager to the next round, picks up its data, then restores the clock to its seconds.
    /// </summary>
    void IStageMode.Next()
    {
        // Cleared so the next round only advances after its own Judge.
        _nextStage = false;
        _correct = false;
        ExamManager.Instance.NextStage();
        _data = ExamManager.Instance.NowData;

        if (_secReset)
            _sec = _data.Sec;
    }

    void IStageMode.End()
    {
        _correct = false;
        _EndStage = true;
        // Ends the list run in ExamManager after marking the stage as ended.
        ExamManager.Instance.EndListStage();
    }
}
