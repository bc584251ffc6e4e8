/*
 * Record of the player's answer totals and rate; CrroctAns feeds the screen.
 */
using UnityEngine;

public class PlayerAnsData
{
    public uint TotalAns = new uint();
    public uint CrroctAns = new uint();
    public uint ErrorAns = new uint();
    public int Rate = new int();
}
