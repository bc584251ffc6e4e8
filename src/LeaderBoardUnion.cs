using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardUnion {


    public const bool LADERBOARD_LOCK_NOT_SEE = false;
    public const bool LADERBOARD_LOCK_CAN_SEE = true;

    /// <summary>
    /// 神人榜的開放 true代表開放 
    /// </summary>
    public bool leaderBoardLock;

    /// <summary>
    /// 當下顯示的關卡LeaderBoard
    /// </summary>
    public int leaderBoardStageSeeing;

    /// <summary>
    /// 每一個關卡LeaderBoard
    /// </summary>
    public LeaderBoardSingleStage[] singleLeaderBoard;

    /// <summary>
    /// Only the array is created; each slot stays null until filled elsewhere.
    /// </summary>
    public LeaderBoardUnion(int leaderBoardNumber)
    {
        singleLeaderBoard = new LeaderBoardSingleStage[leaderBoardNumber];
    }
}
/// <summary>
/// Ranks for one stage in list order; index 0 is first place.
/// </summary>
public class LeaderBoardSingleStage : List<LeaderBoardSingleRank>
{
    /// <summary>
    /// 關卡
    /// </summary>
    public int stage;


    /// <summary>
    /// 使用者的名次
    /// </summary>
    public int userRandk;

    /// <summary>
    /// 第一名的頭像
    /// </summary>
    public Texture RankOne;

    /// <summary>
    /// 第二名的頭像
    /// </summary>
    public Texture RankTwo;
    /// <summary>
    /// 第三名的頭像
    /// </summary>
    public Texture RankThree;

}

public class LeaderBoardSingleRank
{
    /// <summary>
    /// 用來查詢大頭貼的
    /// </summary>
    public uint CardID;

    /// <summary>
    /// FB的ID
    /// </summary>
    public string FBNo;

    /// <summary>
    /// 名字呢稱
    /// </summary>
    public string NickName;

    /// <summary>
    /// 最高分數
    /// </summary>
    public uint HighestScore;
}


/// <summary>
/// 使用者當下使用的Data
/// </summary>
public class UserPlayStatusData
{
    /// <summary>
    /// 0 沒狀態 1進行中 2挑戰晉級
    /// 之後緩衝要做的事情 3 作答中
    /// 4挑戰結束()
    /// </summary>
    public int userStatus;

    /// <summary>
    /// 用要可以用來選擇遊戲 event要帶的參數
    /// </summary>
    public int ID;
    /// <summary>
    /// gameType indexes GameInfoData.gameFuctionNameByIndex.
    /// </summary>
    public int gameType;
    public string stageName;
    public int cost;

    /// <summary>
    /// 用來放大娃娃圖片的
    /// </summary>
    public string stageRoll;


    public int stageTime;
    public int startPanel;
    public int endPanel;
    public int daySignID;
    public int daySignMaximum;
    public int scoreD;
    public int scoreC;
    public int scoreB;
    public int scoreA;
    public int special_1;
    public int special_2;
    public int special_3;
    public int special_4;
    public int special_5;
    public int special_6;
    public int special_7;


    private static UserPlayStatusData _instance;
    /// <summary>
    /// Created lazily on first access and never replaced, so every screen shares one status object.
    /// </summary>
    public static UserPlayStatusData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UserPlayStatusData();
            }

            return _instance;
        }
    }

    public void ResetAllData()
    { }

    public void ResetDataWithOutStageInfo()
    {

    }
}

public static class GameInfoData
{
    /// <summary>
    /// Names of public methods on PlayGroundController called by reflection; renaming one of them
    /// breaks the lookup for its game type.
    /// </summary>
    public static string[] gameFuctionNameByIndex = new string[]
    {
        "GameStartCutWord",
        "GameStartCardGame",
        "GameStartCutWord",
        "GameStartCutWord"
    };
}
