/*
 * Per-stage result; a BestTime of TimeSpan.MaxValue means no time recorded yet.
 */
using UnityEngine;
using System;

public class StageScore
{
    public int ID;
    public int star = new int();
    public int AnsNum = new int();
    public int AnsRate = new int();
    public TimeSpan BestTime = new TimeSpan();
    public bool AD = new bool();
}
