/*
 * Integer-backed enums naming ball kinds, answer and move states, and why an exam ends or moves
 * on.
 */
using UnityEngine;

//----------------------------------------------------- 
public enum BallTypeName : int
{
   CorrectBall=0,
   WrongBall=1,
   TripBall=2,
}
//----------------------------------------------------- 
public enum AnsName : int
{
    ANOTHER=0,
    CORRECT=1,
    WRONG=2,
    //任務イベント中
    MOVE_MID = 0,
    MOVE_OUT = 1,
    //左右タイプ
    LEFT = 0,
    RIGHT = 1,
}
//----------------------------------------------------- 

public enum ExamEnd
{
    ServerCall=0,
    TimeOut=1,
    AnsweredError=2,
    NoQuastion=3
}
//----------------------------------------------------- 
//----------------------------------------------------- 
public enum ExamNext
{
    ServerCall=0,
    TimeOut=1,
    Answered=2,

}
