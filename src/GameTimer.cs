using System;
using UnityEngine;

/// <summary>
/// 倒數計時
/// </summary>
public class GameTimer
{
    /// <summary>
    /// 現在的時間
    /// </summary>
    public System.DateTime timeNow;

    /// <summary>
    /// 結束的時間
    /// </summary>
    public System.DateTime endTime;


    /// <summary>
    /// 剩下的時間
    /// </summary>
    System.TimeSpan restTime;

    /// <summary>
    /// 多少時間的緩衝時間
    /// </summary>
    public int mercyTime = 1;

    /// <summary>
    /// 倒數中
    /// </summary>
    public bool coutingTime;

    /// <summary>
    /// 倒數的時間
    /// </summary>
    System.TimeSpan countTime;

    bool pausing;

    /// <summary>
    /// 從現在到結束倒數剩下的時間
    /// </summary>
    /// <returns></returns>
    public System.TimeSpan CalTime()
    {
        if (coutingTime)
        {
            if (!pausing)
            {
                // Uses wall clock time, so it keeps running while the app is in the background.
                restTime = endTime - System.DateTime.Now;
                return restTime.TotalSeconds > 0 ? restTime : System.TimeSpan.Zero;
            }
            else
            {
                return countTime;
            }
        }
        else
        {
            return restTime;
        }

    }

    /// <summary>
    /// 建立遊戲時間
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetCountTime(int time)
    {
        countTime = System.TimeSpan.FromSeconds(time);
    }

    /// <summary>
    /// 開始遊戲時間
    /// </summary>
    public void StartCount()
    {
        // Counts from countTime, so calling it after PauseCount carries on from what was left.
        endTime = System.DateTime.Now.Add(countTime);
        coutingTime = true;
        pausing = false;
    }


    /// <summary>
    /// 暫停遊戲時間
    /// </summary>
    public void PauseCount()
    {
        // Saves what is left, e.g. end 10:00:30 paused at 10:00:12 leaves 18 s for the next
        // StartCount.
        countTime = endTime - System.DateTime.Now;
        pausing = true;
    }

    /// <summary>
    /// 結束遊戲時間
    /// </summary>
    public void StopCount()
    {
        // restTime is not changed, so CalTime keeps giving the value from the last call made while
        // running.
        coutingTime = false;
    }
}
