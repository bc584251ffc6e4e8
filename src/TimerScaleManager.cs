/*
 * Calls OnSecond on each registered process roughly once a second of Time.time, which is scaled
 * game time, so ticks pause while timeScale is zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 時間間隔管理核心：有註冊進來的新增，沒註冊就砍掉
/// </summary>
public class TimerScaleManager : UnitySingletonPersistent<TimerScaleManager> {
    private float _start, _duration;
    private List<ITimerProcess> _processList = new List<ITimerProcess>();

    public void AddProcess(ITimerProcess process) {
        // A process already in the list is ignored, so OnStart runs only on its first add.
        if (_processList.Contains(process))
            return;
        _processList.Add(process);
        process.OnStart();
    }

    public void RemoveProcess(ITimerProcess process) {
        _processList.Remove(process);
    }

    private void Update() {
        _duration = Time.time - _start;
        if (_duration > 1f) {
            _duration = 0;
            _start = Time.time;
            foreach (ITimerProcess process in _processList) {
                if (process.Equals(null)) continue;
                process.OnSecond();
            }
        }
    }
}
