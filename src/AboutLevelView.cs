/*
 * Inspector references for the stage detail panel that AboutLevelUI fills. Star order matters,
 * because AboutLevelUI activates entries from index 0 up to the earned star count. The three group
 * objects are toggled as whole blocks, while the Text fields receive strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutLevelView : MonoBehaviour
{
    [Header("上UI")]
    public Button BackButtton;               
    public Text StageNum;
    public GameObject[] Star; //隱藏或顯示

    [Header("中UI")]
    public Text TotalQuestion;
    public Text TotalTime_Min;
    public Text TotalTime_Sec;


    public Text ErrorNum;
    public Text ErrorNum_1;
    public Text ErrorNum_2;



    [Header("最佳挑戰紀錄")]
    public Text NOBestScore;//隱藏或顯示

    public GameObject BestScoreGroup;
    public Text BestScore;
    public Text BestTime;
    public Text CorrectRate;

    [Header("下UI")]
    public Text LastNum;

    public GameObject StartPlayingGroup;
    public Button StartPlayingButtton;//開始作答按鈕
    public GameObject WatchVideoGroup;
    public Button WatchVideoButtton;//看影片按鈕
    public GameObject WatchVideoDescriptionGroup;

    void Awake()
    {

    }
}
