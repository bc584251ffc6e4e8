/*
 * Declares game-mode and exam-mode enums and the IStageMode interface, whose members start a
 * stage, judge an answer given seconds and an answer byte, and advance or end the exam.
 */
using UnityEngine;

//---------
public enum  GameModeName : int
{
    SingleGen = 0,
    ContiGen = 1,
    Stopping = 2,
    /// <summary>
    /// Names here reuse 0 and 1, so one stored value maps to several game modes.
    /// </summary>
    NonStopAtTop =0,
    StopAtTop=1,
    FixGen = 0,//決められた回数をこなす。足りない場合ふっかつ
    RandomGen = 1,//ランダム
}
public enum ExamMode : int
{
    OneLifeOneStageDescount=0,
    GSControlStageToEnd=1,
    GSControlStageManual=2,
    GSControlStageOneLife=3,
    GSControlStageAuto=4,
}
public interface IStageMode
{
    //ステージを進むのか
    bool GoNextStage { get;}
    //終わるのか
    bool GoEndStage { get; }
    //時間経過をするのか
    bool CountTime { get;}
    //↑時間が０秒になったら、ステージに残ったライフを引くのか
    bool Descount { get;}
    //↑その値。ステージ移行まで時間
    bool SecReset { get; }
    //正解か
    bool Correct { get; }
    //ステージが移行するまでの時間
    int StageSecond { get ; }
    //↑その値の遅れ時間、正解
    float WaitSec { get ; }
    //完了フェイズでとってくるデータ
    ExamData Data { get;}

    void Enter();

    void Judge(float iSec,byte iAns);
    //ステージ移行
    void Next();
    //試験終了
    void End();

}
