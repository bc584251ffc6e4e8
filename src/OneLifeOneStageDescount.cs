/*
 * Runs a quiz in which a timeout or one wrong answer ends the run. Each correct answer moves on
 * until ExamManager reports the last question. Judge records the time used and sets flags that the
 * caller reads. Next loads the following question. End reports the correct count and total time,
 * and sends pass 1 only when the count equals the question count from setting 1.
 */
using UnityEngine;

public class OneLifeOneStageDescount : IStageMode
{
    ExamData _data;
    bool _secReset = false;
    int _lifeNum = 0;
    int _sec = 0;
    float _waitSec = 0;
    bool _nextStage = false;
    bool _EndStage = false;
    bool _descount = false;
    bool _correct = false;
    bool _countTime = true;
    int CorrectNum;
    float countSec;



    public bool GoNextStage { get { return _nextStage; } }
    public bool GoEndStage { get { return _EndStage; } }
    public bool Descount { get { return _descount; } }
    public bool CountTime { get { return _countTime; } }
    public bool SecReset { get { return _secReset; } }
    public bool Correct { get { return _correct; } }
    /// <summary>
    /// Returns the value and then decrements it, stopping at zero: a value of 3 reads 3, 2, 1, 0,
    /// 0.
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
        // Setting 3 is stored in tenths: 15 gives 1.5 seconds.
        _waitSec = (TableData.GetData<R_Setting>(3).Val) / 10f;
    }

    void IStageMode.Judge(float iSec, byte iAns)
    {
		// Adds the seconds used on this question: a limit of 10 with 6.5 left adds 3.5.
		countSec += (_data.Sec * 100 - iSec * 100) / 100f;

        // Zero remaining time counts as a timeout and is checked before the answer.
        if (iSec == 0)
        {
            _EndStage = true;
            return;
        }

        if (iAns != _data.Loc)
        {
            _EndStage = true;
            return;
        }

        _correct = true;
        ++CorrectNum;
        if (ExamManager.Instance.LastQuest)
        {
            _EndStage = true; // 闖關遊戲結束
        }
        else
        {
            _nextStage = true; // 進入下關
        }

    }

    void IStageMode.Next()
    {
        _nextStage = false;
        _correct = false;
        ExamManager.Instance.NextStage();
        _data = ExamManager.Instance.NowData;
        // The new question's full time is restored only while _secReset is set, which Enter
        // always does.
        if (_secReset) { _sec = _data.Sec; }
    }

    void IStageMode.End()
    {
        _EndStage = true;
        _correct = false;

        TranscriptsData data = new TranscriptsData();
        data.No = 0;
        data.Question = TableData.GetData<R_Setting>(1).Val;
        data.Completed = (ushort)CorrectNum;
        data.Answer = (ushort)CorrectNum;
        data.Time = countSec;
        ExamManager.Instance.EndStage(data);

		// Pass is 1 only when every question counted by setting 1 was answered correctly.
		if (data.Question != CorrectNum)
        {
            PlayerControl.CurrentControl.Send_Pass_Test(0);
        }
        else
        {
            PlayerControl.CurrentControl.Send_Pass_Test(1);
        }
    }

}
