/*
 * Shows the leaderboard panel for one stage. ShowLeaderBoardByGameIndex picks the stage's list
 * from the shared LeaderBoardUnion. It then writes the first three records into fixed top-three
 * slots, after resetting those slots to defaults. The full count goes to a looping vertical scroll
 * that starts at index 3 for the remaining ranks. The panel is made active only after both parts
 * are filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardUI : MonoBehaviour
{

    [Header("神人榜")]

    public GameObject leaderBoardPanel;


    public Text BA01;

    public Text BA04;

    public Text BA05;

    public Text B01;

    public Text B02;

    public Text B03;

    public RawImage[] TopThreeImg = new RawImage[3];


    /// <summary>
    /// 神人榜關卡選擇
    /// </summary>
    public Button SeeLeaderBoard;

    public Button[] TopThreeBtuuon = new Button[3];

    public Text[] TopThreeName = new Text[3];

    public Text[] TopThreeScore = new Text[3];

    public Texture DefaultImg;


    /// <summary>
    /// Read for its stage lists and written with the stage being viewed.
    /// </summary>
    LeaderBoardUnion boardData;
    LeaderBoardSingleStage singleStageData;

    public LoopVerticalScrollRect leaderBoardVScroll;



    void Awake()
    {
    }

    /// <summary>
    /// 我要外部顯示神人榜 參數是增加
    /// </summary>
    public void ShowLeaderBoardByGameIndex(int index, bool isCache = false)
    {
        // The index is one-based: game index 1 selects element 0 of singleLeaderBoard.
        boardData.leaderBoardStageSeeing = index - 1;
        singleStageData = boardData.singleLeaderBoard[boardData.leaderBoardStageSeeing];

        // Both lists read singleStageData, so it must be set before these calls.
        GenTopThreeRankList();
        GenRestRankList();

        leaderBoardPanel.SetActive(true);
    }

    /// <summary>
    /// 產生前三名的東西
    /// </summary>
    void GenTopThreeRankList()
    {
        // Stops at three or at the list length; with fewer ranks the remaining slots keep the
        // defaults put by the reset.
        ResetTopThreeRankInfo();
        for (int i = 0; i < singleStageData.Count && i < 3; i++)
        {
            var record = singleStageData[i];
            ImageManageExtension.LoadPersonalImage(TopThreeImg[i], record.CardID, record.FBNo);

            TopThreeName[i].text = record.NickName;
            TopThreeScore[i].text = record.HighestScore.ToString();
            var currentIndex = record.CardID;
            TopThreeBtuuon[i].onClick.AddListener(() =>
            {
            });
        }

    }

    /// <summary>
    /// Removing the listeners here keeps repeated showings from stacking click handlers on the same
    /// three buttons.
    /// </summary>
    void ResetTopThreeRankInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            TopThreeImg[i].texture = this.DefaultImg;
            TopThreeBtuuon[i].onClick.RemoveAllListeners();
            // Placeholder name and a zero score for a slot with no record.
            TopThreeName[i].text = "從缺";
            TopThreeScore[i].text = "0";
        }
    }

    void GenRestRankList()
    {
        // The count covers every record, including the top three; the scroll starts at index 3 and
        // LeaderBoardSingle destroys any cell below that.
        leaderBoardVScroll.totalCount = singleStageData.Count;
        leaderBoardVScroll.RefillCells(3);
    }


}
