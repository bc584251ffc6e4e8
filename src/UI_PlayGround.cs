/*
 * Holds the playground prefab's inspector references, grouped by header. The groups cover currency
 * and back button, stage list texts, rule text, and the leaderboard panel with three top-rank
 * slots. They also cover the leaderboard stage chooser, the shop, and two looping scroll lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayGround : MonoBehaviour
{
    [Header("功能")]


    public CurrencySystem _currencySystem;

    public Button BackBtn;


    [Header("關卡列表")]

    public Text AA01;

    public Text AA06;

    [Header("規則說明文字")]
    public Text AA13;





    [Header("神人榜")]

    public GameObject leaderBoardPanel;


    public Text BA01;

    public Text BA04;

    public Text BA05;

    public Text B01;

    public Text B02;

    public Text B03;

    public Button SeeLeaderBoard;

    public Texture DefaultImg;

    public RawImage St1Img;


    public Button St1Btuuon;

    public Text St1Name;

    public Text St1Score;


    public RawImage St2Img;


    public Button St2Btuuon;


    public Text St2Name;

    public Text St2Score;


    public RawImage St3Img;


    public Button St3Btuuon;

    public Text St3Name;

    public Text St3Score;



    [Header("神人榜關卡選擇")]

    public GameObject LeaderBoardStagePanel;

    public GameObject[] LeaderBoardStages;


    public GameObject SingleStage;

    [Header("購買介面")]


    public GameObject ShopBuyDiamond;

    [Header("其他")]
    public LoopVerticalScrollRect stageBoardVScroll;

    public LoopVerticalScrollRect leaderBoardVScroll;
}
