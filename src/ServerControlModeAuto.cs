/// <summary>
/// GS自動接關
/// </summary>
public class ServerControlModeAuto : IStageMode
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
    /// <summary>
    /// Set by the first Judge of a round and cleared by Next and End. A timeout after a click
    /// therefore sends no second answer.
    /// </summary>
    bool _hasAnswered;

    public bool GoNextStage { get { return _nextStage; } }

    public bool GoEndStage { get { return _EndStage; } }

    public bool Descount { get { return _descount; } }

    public bool CountTime { get { return _countTime; } }

    public bool SecReset { get { return _secReset; } }

    public bool Correct { get { return _correct; } }

    /// <summary>
    /// Returns the current whole second, then counts down: from 3 it gives 3, 2, 1, then 0 on every
    /// later read.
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
        _hasAnswered = false;
        _lifeNum = 0;
        countSec = 0;
        CorrectNum = 0;

        _data = ExamManager.Instance.NowData;
        _sec = _data.Sec;
        // The interval setting is divided by ten, so a value of 15 gives 1.5.
        _waitSec = TableData.GetData<R_Setting>((int)DisplayTypes.Interval).Val / 10f; //等待轉場時間
    }

    void IStageMode.Judge(float iSec, byte iAns)
    {
        if (_hasAnswered) return;
        _hasAnswered = true;

        // Elapsed time: Sec 10 with 6.25 left gives (1000 - 625) / 100 = 3.75.
        countSec = (_data.Sec * 100 - iSec * 100f) / 100f;
        AnsData _ans = new AnsData();
        _ans.QuestIndex = _data.dat.ID;
        _ans.Ans = iAns;
        _ans.AnsSec = countSec;
        // Sent to the server with the data's own ID as QuestIndex, whether the answer is right or
        // not.
        ExamManager.Instance.SendGSData(_ans);
        if (iAns == _data.Loc)
        {
            CorrectNum++;
            _correct = true;
        }
        // Set whatever the answer, and Next does not clear it.
        _nextStage = true;
    }

    void IStageMode.Next()
    {
        _correct = false;
        _hasAnswered = false;
        // Picks up ExamManager's current data without advancing it.
        _data = ExamManager.Instance.NowData;

        // Enter sets _secReset, so each round restores the full seconds.
        if (_secReset)
            _sec = _data.Sec;
    }

    void IStageMode.End()
    {
        _EndStage = true;
        _correct = false;
        _hasAnswered = false;
    }
}
