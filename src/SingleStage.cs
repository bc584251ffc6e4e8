/*
 * Shows one row of the stage list. ScrollCellIndex turns the zero-based cell index into a
 * one-based stage index and loads that parser row. It then shows the stage's name, challenge time,
 * doll sprite and price. The enter button asks PlayGroundController to start that stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleStage : MonoBehaviour
{
    public Text stageName;
    public Text challengeTime;
    public Image dollImage;
    public Text enterCose;
    public Button enterStage;
    public GameObject DimImage;

    R_CardGame stageData;
    int stageIndex;

    void InitData(int index)
    {
        this.stageData = R_CardGameParser.Instance.GetRowDataByIndex(index);
    }


    public void ScrollCellIndex(int dataIndex)
    {
        // Cell 0 shows stage 1, and that stage index is used for both the row data and the sign
        // lookup.
        stageIndex = dataIndex + 1;
        InitData(stageIndex);
        stageName.text = stageData.StageName;
        CheckCostFreeOrDimImg();

        // Stage time is taken as whole seconds, so 90 prints as "90".
        var t = new System.TimeSpan(0, 0, (int)stageData.StageTime);
        challengeTime.text = string.Format("挑戰時間：{0}秒", t.TotalSeconds);

        ImageManageExtension.LoadSprite(dollImage, stageData.StageRoll);

        // The handler reads the field stageIndex when clicked, so it uses the stage index current
        // at click time.
        enterStage.onClick.AddListener(() =>
        {
            PlayGroundController.Instance.UserChooseStage(stageIndex);
        });

    }

    /// <summary>
    /// Fewer than 2 signs shows the stage as free with the dim image hidden; otherwise the cost
    /// shows with the dim image on.
    /// </summary>
    private void CheckCostFreeOrDimImg()
    {
        // Whether the price shows depends on the sign count of this row's stage.
        if (R_CardGameParser.Instance.GetSignNumberByIndex(stageIndex) < 2)
        {
            this.DimImage.SetActive(false);
            this.enterCose.text = "免費";
        }
        else
        {
            this.DimImage.SetActive(true);
            this.enterCose.text = stageData.Cost.ToString();
        }
    }

}
