/// <summary>
/// Holds one answer record and one question's time limit, row and correct slot; Loc is what Judge
/// compares answers against.
/// </summary>
public class AnsData
{
    public int QuestIndex;
    public int Point;
    public int Ans;
    public float AnsSec;
}

public class ExamData
{
    public byte Sec;
    public R_Exam dat;
    public byte Loc;
}
