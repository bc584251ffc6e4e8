/*
 * Fills one row of the scrolling leaderboard for ranks below the top three. It receives a
 * zero-based cell index, shows rank, portrait, nickname and best score from its record, and
 * alternates its background by index parity.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用來增加下一關的關卡內容
/// </summary>
public class LeaderBoardSingle : MonoBehaviour
{
    //用來跳轉關卡的(有任何遊戲都可以)
    public Button GoStageBtn;

    public Text rank;

    public RawImage userImage;

    public Text userID;

    public Text userScore;

    public GameObject Background;

    int currentIndex;

    LeaderBoardSingleRank record;


    private void Init(int idx)
    {
    }

    public void ScrollCellIndex(int idx)
    {
        // Indices 0 to 2 belong to the top three, which LeaderBoardUI fills into fixed slots, so a
        // cell given one of them destroys itself.
        if (idx > 2)
        {
            Init(idx);
            // The rank shown is one-based, so cell 3 reads "4".
            this.rank.text = (idx + 1).ToString();
            ImageManageExtension.LoadPersonalImage(this.userImage, record.CardID, record.FBNo);
            this.userID.text = record.NickName;
            this.userScore.text = record.HighestScore.ToString();

            // Even indices hide the background and odd ones show it, so cell 3 is shaded and cell
            // 4 is plain.
            if (idx % 2 == 0)
            {
                this.Background.SetActive(false);
            }
            else
            {
                this.Background.SetActive(true);
            }

            GoStageBtn.onClick.AddListener(() =>
            {
            });
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }

    }
}
