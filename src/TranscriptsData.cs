/// <summary>
/// 成績單資訊
/// </summary>
public class TranscriptsData
{

    /// <summary>
    /// 第幾題
    /// </summary>
    public ushort No;
    /// <summary>
    /// 題目數
    /// </summary>
    public ushort Question;
    /// <summary>
    /// 做完題數
    /// </summary>
    public ushort Completed;
    /// <summary>
    /// 答對題數
    /// </summary>
    public ushort Answer;
    /// <summary>
    /// 剩餘時間(秒數)
    /// </summary>
    public double Time;

    /// <summary>
    /// Read only as argument {0} of the feedback strings 135, 137 and 139.
    /// </summary>
    public ushort Finish;
}
