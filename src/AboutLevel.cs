/*
 * Lazily created singleton that works out how many plays of a stage remain, using stage table data
 * and the player's sign counts.
 */
using UnityEngine;

/// <summary>
/// 關卡計算
/// </summary>
public class AboutLevel {
    
    private static AboutLevel _instance;
    public static AboutLevel Instance {
        get {
            if (_instance == null) {
                _instance = new AboutLevel();
            }
            return _instance;
        }
    }

    private AboutLevel() {
        Init();
    }

    private void Init() {
    }

    /// <summary>
    /// 取得剩餘關卡時間
    /// </summary>
    /// <param name="Stage">關卡編號</param>
    public int GetMarkTime(int Stage) {
        int MarkID = TableData.GetData<R_Stage>(Stage).PlayTimeMark;
        int Playtime = TableData.GetData<R_Stage>(Stage).PlayTime;
        Debug.Log("PlayTimeMark " + MarkID + " : " + PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(MarkID));
        // Allowed plays minus the count stored under the stage's mark, clamped at zero: PlayTime 3
        // with a count of 5 gives -2, which is returned as 0.
        int Time = Playtime - PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(MarkID);
        if (Time < 0) {
            return 0;
        }
        else {
            return Time;
        }
    }
}
