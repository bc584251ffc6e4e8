/*
 * Mutable data holder: three public int fields and a TimeSpan, no methods.
 */
using System;
using UnityEngine;

public class GamePassData
{
    public int ID;
    public int answerNumber;
    public int CorrectAns;
    public TimeSpan TimeSpan;
}
