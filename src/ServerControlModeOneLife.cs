/// <summary>
///多關單一限制
/// </summary>
public class ServerControlModeOneLife : IStageMode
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

    public bool Descount { get { return _descount; } }

    public bool CountTime { get { return _countTime; } }

    public bool SecReset { get { return _secReset; } }

    public bool Correct { get { return _correct; } }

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

    void IStageMode.Judge(float iSec, byte iAns)
    {
        // Elapsed time as in the other modes: Sec 10 with 2.5 left gives 7.5.
        countSec = (_data.Sec * 100 - iSec * 100f) / 100f;
        // Incremented here on every call and again below when play continues, so a continuing
        // answer adds 2.
        CorrectNum++;

        // For Member competence, no time left ends the run at once and leaves _correct false.
        // Other competence levels play on past a timeout.
        if (iSec == 0 && GManager.Instance.Competence == (int)Competence.Member)
        {
            _EndStage = true;
            return;
        }

        // A wrong side also ends a Member's run, while other competence levels carry on.
        if (iAns != _data.Loc && GManager.Instance.Competence == (int)Competence.Member)
        {
            _EndStage = true;
            return;
        }

        // Reached by every answer that does not end the run. For non-Member users, _correct is
        // true even for a wrong or timed-out answer.
        _correct = true;
        CorrectNum++;
        // On the last quest, an answer that survives ends the run instead of advancing.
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
    /// Advances ExamManager, loads that round's data, then restores the clock to its seconds.
    /// </summary>
    void IStageMode.Next()
    {
        // Cleared so the next round waits for its own Judge.
        _nextStage = false;
        _correct = false;
        ExamManager.Instance.NextStage();
        _data = ExamManager.Instance.NowData;

        if (_secReset)
            _sec = _data.Sec;
    }

    void IStageMode.End()
    {
        _EndStage = true;
        _correct = false;
        // Marks the end and closes the list run in ExamManager.
        ExamManager.Instance.EndListStage();
    }
}
