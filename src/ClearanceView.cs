/*
 * Holds the inspector references for the results screen, which ClearanceUI fills and wires. On
 * Awake it hides the review, level-up and share panels so that each starts closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearanceView : MonoBehaviour
{
    [Header("上UI")]
    public Button BackButtton;
    public Text StageNum;
    public GameObject Star_eu_013;
    /// <summary>
    /// ClearanceUI indexes Star, eu_Star and eu_StarSmail by eu_Star's length, so all three need at
    /// least that many entries.
    /// </summary>
    public GameObject[] Star;
    public GameObject[] eu_Star;
    public GameObject[] eu_StarSmail;
    /// <summary>
    /// ClearanceUI enables or disables these all together, by the sound preference when the form
    /// opens and off again on a level up.
    /// </summary>
    public AudioSource[] eu_StarSound;

    [Header("分數")]
    public GameObject NewScoreRecord;
    public GameObject ScoreGroup;
    public Text RightAns;
    public Text CorrectRate;
    public GameObject ScoreUp;
    public GameObject ScoreDown;
    public GameObject Record;
    public Text Record_Ans;
    public Text ExpGet;

    [Header("時間")]
    public GameObject NewTimeRecord;
    public GameObject TimeGroup;
    public Text Time;
    public GameObject TimeUp;
    public GameObject TimeDown;
    public Text TimeAvg;
    public GameObject ReTimeAvg;
    public Text ReTimeAvgText;

    [Header("關卡按鈕")]
    public Button NextStage;
    public Button EndStage;
    public Button VideoButton;
    public Text PlayTime;

    [Header("評語")]
    public Text Comment;

    [Header("功能列表")]
    public Button ReViewButton;
    public Button RePlayButton;
    public Button LeaderBoardButton;
    public Button ShareButton;

    public GameObject ReViewPanel;
    public GameObject LevelUpPanel;
    public GameObject SharePhoto;
    public Text SharePhotoText;

    void Awake()
    {
        ReViewPanel.SetActive (false);
        LevelUpPanel.SetActive (false);
        SharePhoto.SetActive (false);
    }
}
