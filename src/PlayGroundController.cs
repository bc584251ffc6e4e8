/*
 * Starts a stage chosen from the stage list. UserChooseStage acts only while the shared
 * UserPlayStatusData status is 0 and sets it to 1. GameStartByIndex then copies that stage's
 * parser values into UserPlayStatusData. Next it invokes, by reflection, the public method that
 * GameInfoData.gameFuctionNameByIndex names for the stage's type. Instance returns a controller
 * found in the scene, or else one created on a hidden object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class PlayGroundController : MonoBehaviour
{

    private static PlayGroundController instance;
    public static PlayGroundController Instance
    {
        get
        {
            if (instance == null)
            {
                // Search for existing instance.
                instance = (PlayGroundController)FindObjectOfType(typeof(PlayGroundController));

                // Create new instance if one doesn't already exist.
                if (instance == null)
                {
                    // Need to create a new GameObject to attach the singleton to.
                    var obj = new GameObject();
                    // HideAndDontSave keeps the created object out of the hierarchy and out of
                    // saved scenes.
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = obj.AddComponent<PlayGroundController>();
                }
            }

            return instance;
        }
    }

    public void UserChooseStage(int stage)
    {
        // Setting the status to 1 makes any further choice a no-op while the status stays
        // non-zero.
        if (UserPlayStatusData.Instance.userStatus == 0)
        {
            UserPlayStatusData.Instance.userStatus = 1;
            var needSign = R_CardGameParser.Instance.GetSignNumberByIndex(stage);

            GameStartByIndex(stage);
        }




    }

    void GameStartByIndex(int index)
    {
        // Data is imported first so the game method started next finds it in UserPlayStatusData.
        ImportGameData(index);
        // Type 0 maps to "GameStartCutWord", 1 to "GameStartCardGame", and 2 and 3 to
        // "GameStartCutWord". A type outside 0 to 3 throws on the array. A name with no public
        // method makes GetMethod return null, and Invoke then throws.
        var methodInfo = this.GetType().GetMethod(GameInfoData.gameFuctionNameByIndex[R_CardGameParser.Instance.GetTypeByIndex(index)]);
        methodInfo.Invoke(this, null);
    }

    public void GameStartCutWord()
    {
        if (!UIStation.Exist<CutWordUI>())
        {
            UIStation.Class<CutWordUI>().Show();
        }
        else
        {
            UIStation.Class<CutWordUI>().Show();
        }
    }

    public void GameStartCardGame()
    {


    }


    /// <summary>
    /// 將關於GameData的東西全部先都設定進去 UserPlayStatusData
    /// </summary>
    void ImportGameData(int index)
    {
        // Every field is read from the parser with the same stage index.
        UserPlayStatusData.Instance.ID = index; ;
        UserPlayStatusData.Instance.gameType = R_CardGameParser.Instance.GetTypeByIndex(index);
        UserPlayStatusData.Instance.stageName = R_CardGameParser.Instance.GetStageNameByIndex(index);
        UserPlayStatusData.Instance.cost = R_CardGameParser.Instance.GetStageCostByIndex(index);
        UserPlayStatusData.Instance.stageRoll = R_CardGameParser.Instance.GetDollNameByIndex(index);
        UserPlayStatusData.Instance.stageTime = R_CardGameParser.Instance.GetStageTimeSecondByIndex(index);
        UserPlayStatusData.Instance.startPanel = R_CardGameParser.Instance.GetStageStartPanelByIndex(index);
        UserPlayStatusData.Instance.endPanel = R_CardGameParser.Instance.GetStageEndPanelByIndex(index);
        UserPlayStatusData.Instance.daySignID = R_CardGameParser.Instance.GetSignIDByIndex(index);
        UserPlayStatusData.Instance.daySignMaximum = R_CardGameParser.Instance.GetSignNumberByIndex(index);
        UserPlayStatusData.Instance.scoreD = R_CardGameParser.Instance.GetStageScoreDMinByIndex(index);
        UserPlayStatusData.Instance.scoreC = R_CardGameParser.Instance.GetStageScoreCMinByIndex(index);
        UserPlayStatusData.Instance.scoreB = R_CardGameParser.Instance.GetStageScoreBMinByIndex(index); 
        UserPlayStatusData.Instance.scoreA = R_CardGameParser.Instance.GetStageScoreAMinByIndex(index); 
        UserPlayStatusData.Instance.special_1 = R_CardGameParser.Instance.GetStageSpecial_1ByIndex(index); 
        UserPlayStatusData.Instance.special_2 = R_CardGameParser.Instance.GetStageSpecial_2ByIndex(index); 
        UserPlayStatusData.Instance.special_3 = R_CardGameParser.Instance.GetStageSpecial_3ByIndex(index);
        UserPlayStatusData.Instance.special_4 = R_CardGameParser.Instance.GetStageSpecial_4ByIndex(index);
        UserPlayStatusData.Instance.special_5 = R_CardGameParser.Instance.GetStageSpecial_5ByIndex(index);
        UserPlayStatusData.Instance.special_6 = R_CardGameParser.Instance.GetStageSpecial_6ByIndex(index);
        UserPlayStatusData.Instance.special_7 = R_CardGameParser.Instance.GetStageSpecial_7ByIndex(index);
    }
}
