/*
 * Holds the inspector references for the stage screen that LevelMainUI fills and wires: header,
 * currency, options menu, first-place panel and stage scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMainView : MonoBehaviour
{
    [Header("上UI")]
    public RawImage HeadIcon;           //頭像
    public Text Name;                   //名稱
    public Text LV;                     //等級
    public Image LVBar;                 //等級Bar
    public Text LVText;                 //等級文字
    public Image TitleImage;            //稱號

    public Text Money;                  // 金幣
    public Button MoneyButton;

    public Text Diamond;                //鑽石
    public Button DiamondButton;
    public Button MoreFunctionButton;
    public GameObject MoreFunctionGroup;
    public Button[] OptionButton;       // 選項
    public Text[] OptionText;           // 選項名稱

    [Header("中UI")]
    public Button BackButtton;
    public Text TotalStar;              //已獲得的星數
    public Text TotalQusetion;          //回答總題數   
    public Button LBFirstButton;        //第一人點擊
    public uTools.uTweenPosition LBFirstUTP;      //排行榜1第一名擺盪
    public RawImage LBFirstHeadIcon;    //第一名頭像
    public Text BLFirstName;            //第一名姓名
    public Text BLFirstGrade;           //第一名等級
    public Text BLFirstStage;           //第一名獲得星星
    public Text BLFirstStar;            //第一名通過關卡
    public Text BLFirstQuestion;        //第一名回答題數

    [Header("卷軸")]
    public GameObject _VerticalScrollGameObject;    //整體封裝
    public LoopVerticalScrollRect _VerticalScrollRect;
    /// <summary>
    /// Both start hidden; OptionBtnPress in LevelMainUI toggles the menu afterwards.
    /// </summary>
    void Awake()
    {
        MoreFunctionGroup.SetActive(false);
        _VerticalScrollGameObject.SetActive(false);
    }
}
