/*
 * Holds the inspector references that LoseUI wires and fills; it has no logic beyond Awake. Awake
 * hides the review, level-up and share overlays so each starts closed, and LoseUI later opens them
 * from ReViewBtnPress, LevelUp and ShareBtnPress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseView : UnityEngine.MonoBehaviour
{
    [Header("上UI")]
    public Button BackButtton;

    public Text StageNum;

    /// <summary>
    /// The array length caps how many stars SetUI can show, since it loops over every entry.
    /// </summary>
    public GameObject[] Star;

    /// <summary>
    /// Shown or hidden as a whole to follow the sound preference, rather than having its volume
    /// changed.
    /// </summary>
    public GameObject BadgeAudioSource;

    [Header("分數")]
    public GameObject ScoreGroup;

    public Text RightAns;

    public Text CorrectRate;

    public GameObject ScoreUp;

    public GameObject ScoreDown;

    public GameObject Record;

    public Text Record_Ans;

    public Text Record_Question;

    public Text ExpGet;

    [Header("時間")]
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

    public Button ReplayStage;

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

    private void Awake()
    {
        this.ReViewPanel.SetActive(false);
        this.LevelUpPanel.SetActive(false);
        this.SharePhoto.SetActive(false);
    }
}
