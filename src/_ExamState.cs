/// <summary>
/// Status of an exam session (StageInfo.Status).
/// </summary>
public enum _ExamState : byte
{
    NotOpen = 0,
    CanEnter = 1,
    Start = 2,
    Close = 5,
}
