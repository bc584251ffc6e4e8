/// <summary>
/// GS連續出題控制
/// 答題會送[[答案]]
/// 等GS給秒數
/// </summary>
public class ServerControlModeData : IStageMode
{
    ExamData _data;
    bool _secReset;
    int _lifeNum;
    int _sec;
    float _waitSec;
    bool _descount;
    bool _countTime;
    bool _correct;

    int CorrectNum;
    float countSec;

    /// <summary>
    /// Starting values only; Enter overwrites both flags.
    /// </summary>
    bool _nextStage = true;
    bool _EndStage = true;

    public bool GoNextStage
    {
        // Reading this is not a plain query. Each read sends an answer of 0 with the full round
        // time for the current ID to the server, then returns true. DoAnsProcess checks it before
        // GoEndStage, so on that path this mode always goes on to the next round.
        get
        {
            AnsData _ans = new AnsData();
            _ans.QuestIndex = _data.dat.ID;
            _ans.Ans = 0;
            _ans.AnsSec = _data.Sec;
            ExamManager.Instance.SendGSData(_ans);
            _nextStage = true;
            return _nextStage;
        }
    }

    public bool GoEndStage { get { return _EndStage; } }

    public bool Descount { get { return _descount; } }

    public bool CountTime { get { return _countTime; } }

    public bool SecReset { get { return _secReset; } }

    public bool Correct { get { return _correct; } }

    public int StageSecond
    {
        get
        {
            return _sec == 0 ? 0 : _sec--;
        }
    }

    public float WaitSec { get { return _waitSec; } }

    public ExamData Data
    {
        get { return _data; }
    }

    void IStageMode.Enter()
    {
        _secReset = false;
        _nextStage = false;
        // Set true so that GoEndStage reports an end from the start.
        _EndStage = true;
        _descount = false;
        _correct = false;
        // With no clock, QuestionMain's Update skips this mode and TimeOut is never reached, so
        // rounds end only on a click.
        _countTime = false;
        _lifeNum = 0;
        countSec = 0;
        CorrectNum = 0;

        _data = ExamManager.Instance.NowData;
        _sec = _data.Sec;
        _waitSec = TableData.GetData<R_Setting>((int)DisplayTypes.Interval).Val / 10f; //等待轉場時間
    }

    void IStageMode.Judge(float iSec, byte iAns)
    {
        // Same elapsed-time arithmetic as the other modes: Sec 8 with 5.5 left gives 2.5.
        countSec = (_data.Sec * 100 - iSec * 100f) / 100f;
        AnsData _ans = new AnsData();
        _ans.QuestIndex = _data.dat.ID;
        _ans.Ans = iAns;
        _ans.AnsSec = countSec;
        ExamManager.Instance.SendGSData(_ans);
        // A right answer sets _correct, which stays set until Next or End.
        if (iAns == _data.Loc)
        {
            CorrectNum++;
            _correct = true;
        }
        _nextStage = true;
    }

    void IStageMode.Next()
    {
        _correct = false;
        // Only re-reads the current data. _secReset is false, and the second counter is not
        // restored here.
        _data = ExamManager.Instance.NowData;
    }

    void IStageMode.End()
    {
        _correct = false;
    }
}
