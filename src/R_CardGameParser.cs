/*
 * Gives read access to rows of the R_CardGame table through a lazily created singleton. Each
 * getter fetches the row for an index through TableData and returns one field. Array helpers
 * gather the four score thresholds and the seven special values. The remaining sign count
 * subtracts the player's used count from the row's maximum. GetIDLiatByTypeID scans rows 1 to
 * stageNumbers to collect those that share a game type.
 */
using System.Collections.Generic;
using UnityEngine;

//卡片小遊戲
public class R_CardGameParser
{
    private static R_CardGameParser _instance;
    public static R_CardGameParser Instance
    {
        get
        {
            if (_instance == null)
                _instance = new R_CardGameParser();
            return _instance;
        }
    }

    private int _stageNumbers = 0;
    public int stageNumbers    //要玩的總關卡數
    {
        get
        {
            // Zero marks the count as not loaded yet. If the table is empty, the count stays 0 and
            // the table is read again on every access.
            if (_stageNumbers == 0)
            {
                _stageNumbers = TableData.GetTable<R_CardGame>().Count;
                return _stageNumbers;
            }
            else
                return _stageNumbers;
        }
    }

    /// <summary>
    /// The default index of 1 matches the row numbering starting at 1 that GetIDLiatByTypeID uses.
    /// </summary>
    public int GetSignIDByIndex(int index = 1)    //獲得遊戲關卡ID用來格式化資訊
    {
        return TableData.GetData<R_CardGame>(index).DaySignID;
    }

    public int GetSignNumberByIndex(int index = 1)// 獲得剩餘次數
    {  
        // The row's maximum minus the player's count for this row's sign ID. For example, a
        // maximum of 5 with 2 used gives 3.
        return (GetSignNumberMaxByIndex(index) - PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(GetSignIDByIndex(index))) ;
    }

    private int GetSignNumberMaxByIndex(int index = 1)
    {
        return TableData.GetData<R_CardGame>(index).DaySignMaximum;
    }

    public int GetTypeByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).GameType;
    }

    public string GetStageNameByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).StageName;
    }

    public int GetStageCostByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Cost;
    }

    public string GetDollNameByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).StageRoll;
    }

    public int GetStageTimeSecondByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).StageTime;
    }

    public int GetStageStartPanelByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).StartPanel;
    }

    public int GetStageEndPanelByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).EndPanel;
    }

    public int GetStageScoreDMinByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).ScoreD;
    }

    public int GetStageScoreCMinByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).ScoreC;
    }

    public int GetStageScoreBMinByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).ScoreB;
    }

    public int GetStageScoreAMinByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).ScoreA;
    }

    /// <summary>
    /// The thresholds are ordered from D to A, so index 0 holds the lowest grade's minimum score.
    /// </summary>
    public int[] GetStageScoreDToAArrayByIndex(int index)
    {
        int[] array = new int[4];
        array[0] = GetStageScoreDMinByIndex(index);
        array[1] = GetStageScoreCMinByIndex(index);
        array[2] = GetStageScoreBMinByIndex(index);
        array[3] = GetStageScoreAMinByIndex(index);
        return array;
    }
    public int GetStageSpecial_1ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_1;
    }
    public int GetStageSpecial_2ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_2;
    }
    public int GetStageSpecial_3ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_3;
    }
    public int GetStageSpecial_4ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_4;
    }
    public int GetStageSpecial_5ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_5;
    }
    public int GetStageSpecial_6ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_6;
    }
    public int GetStageSpecial_7ByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index).Special_7;
    }
    public int[] GetStabeSpecial1To7ArrayByInex(int index)
    {
        int[] array = new int[7];
        array[0] = GetStageSpecial_1ByIndex(index); //brix
        array[1] = GetStageSpecial_2ByIndex(index); //Combine
        array[2] = GetStageSpecial_3ByIndex(index); //cut
        array[3] = GetStageSpecial_4ByIndex(index); //multiple
        array[4] = GetStageSpecial_5ByIndex(index); //combineMultiple
        array[5] = GetStageSpecial_6ByIndex(index); //provoice
        array[6] = GetStageSpecial_7ByIndex(index); //start
        return array;
    }

    public List<int> GetIDLiatByTypeID(int index) //把所有的index放到array 然後跟index比較
    {
        List<int> Idlist = new List<int>();
        // Row ids are taken to run without gaps from 1 to stageNumbers. The result includes index
        // itself when it lies in that range. For example, with row types 1, 2, 1, 1 and index 3,
        // the result is [1, 3, 4].
        for(int i =1;i <= stageNumbers; i++)
        {
            if (TableData.GetData<R_CardGame>(i).GameType == GetTypeByIndex(index))
            {
                Idlist.Add(i);
            }

        }

        return Idlist;
    }

    /// <summary>
    /// Returns the whole row for callers that need several fields at once.
    /// </summary>
    public R_CardGame GetRowDataByIndex(int index)
    {
        return TableData.GetData<R_CardGame>(index);
    }
}
