/*
 * Plain record for one leaderboard row: rank, player card, name, level and totals.
 */
using UnityEngine;

public class LeaderBoardData01
{
    public int Rank = new int();
    public uint CardID = new uint();
    public string Name;
    public int LV = new int();
    public int Total3Star = new int();
    public int TotalPass = new int();
    public uint TotalAns = new uint();
}
