/*
 * Lazily created singleton holding end-of-challenge data and scoring rules read from the R_Stage
 * table. It computes the star count from correct answers, the remaining attempts, and a random NPC
 * line chosen by star count. PassData is a plain get/set slot with no checks.
 */
using UnityEngine;

public class Clearance
{
    static Clearance _instance;

    //挑戰結束資料
    GamePassData _GamePassData;
    
    protected Clearance()
    {
        Init();
    }

    public static Clearance Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Clearance();
            }
            return _instance;
        }
    } 
    
    /// <summary>
    /// 清除資料
    /// </summary>
    void Init()
    {
        
    }

    /// <summary>
    /// 挑戰成功
    /// </summary>
    public GamePassData PassData
    {
        get
        {
            return _GamePassData;
        }
        set
        {
            _GamePassData = value;
        }
    }

    /// <summary>
    /// 計算星星數量(挑戰結束時呼叫)
    /// </summary>
    /// <param name="CorrectAns">正確答案數 </param>
    /// <param name="ID">關卡編號</param>
    /// <returns></returns>
    public int GetStartCount(int CorrectAns, int ID)
    {
        double TotalQuestion = TableData.GetData<R_Stage>(ID).TotalQuestion;

        double StarGet_1 = TableData.GetData<R_Stage>(ID).StarGet_1;
        double StarGet_2 = TableData.GetData<R_Stage>(ID).StarGet_2;
        double StarGet_3 = TableData.GetData<R_Stage>(ID).StarGet_3;
        double StarGet_4 = TableData.GetData<R_Stage>(ID).StarGet_4;
        double StarGet_5 = TableData.GetData<R_Stage>(ID).StarGet_5;

        // Thresholds are checked in order, and each nested test runs only if the previous one
        // passed, so counting stops at the first unmet threshold. A threshold of 0 for stars 1 to
        // 3 always passes, while the fourth and fifth also need a nonzero table value. With
        // thresholds 3, 5, 8, 0, 0, CorrectAns 6 gives 2 stars and CorrectAns 9 gives 3.
        int StarCount = 0;

        //1顆星
        if (StarGet_1 <= (CorrectAns))
        {
            StarCount++;

            //2顆星
            if (StarGet_2 <= CorrectAns)
            {
                StarCount++;

                //3顆星
                if (StarGet_3 <= CorrectAns)
                {
                    StarCount++;

                    //4顆星
                    if ((StarGet_4 <= CorrectAns) && (TableData.GetData<R_Stage>(ID).StarGet_4 != 0))
                    {
                        StarCount++;

                        //5顆星
                        if ((StarGet_5 <= CorrectAns) && (TableData.GetData<R_Stage>(ID).StarGet_5 != 0))
                        {
                            StarCount++;
                        }
                    }
                }
            }
        }

        Debug.Log(string.Format("GetStartCount : CorrectAns {0} / StarCount {1} ", CorrectAns, StarCount));
        return StarCount;
    }

    /// <summary>
    /// 現在A試卷剩餘挑戰次數(回傳值0~n次)
    /// </summary>
    /// <param name="Stage">關卡編號</param>
    /// <returns></returns>
    public int GetMarkTime(int Stage)
    {
        //剩餘A試卷卷數 = 該關卡的"上限次數" -  記錄到的"A試卷卷數"
        int NowMark = TableData.GetData<R_Stage>(Stage).PlayTimeMark; //該關卡的"A試卷卷數"
        int Max = TableData.GetData<R_Stage>(Stage).PlayTime; //該關卡的"上限次數"
        int Now = Max - PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(NowMark);

        // The recorded count can exceed the limit, so the result is clamped: Max 3 with 5 recorded
        // gives -2, which is returned as 0.
        if (Now < 0)
        {
            return 0;
        }
        else
        {
            return Now;
        }
    }

    /// <summary>
    /// NPC的對話
    /// </summary>
    /// <param name="Star">星星數(失敗為0)</param>
    /// <returns></returns>
    public string GetNPCString(int Star)
    {
        int NPCString = 1651;

        // Random.Range with ints excludes its upper bound. One star picks from 1659 to 1666, two
        // from 1667 to 1674, and three from 1675 to 1679. Zero or any other value logs and returns
        // string 1651.
        switch (Star)
        {
            case 1:
                NPCString = Random.Range(1659, 1667);   //1顆星
                return R_String.Get(NPCString);
            case 2:
                NPCString = Random.Range(1667, 1675);   //2顆星
                return R_String.Get(NPCString);
            case 3:
                NPCString = Random.Range(1675, 1680);   //3顆星
                return R_String.Get(NPCString); 
            default:
                Debug.Log("Error");
                return R_String.Get(NPCString);
        }
    }
}
