/// <summary>
/// Result of the exam sign-up (S:10-2), the index of its text in CStr.SignUPMsg.
/// </summary>
public enum _ExamKind : byte
{
    UserName = 1,
}
