/// <summary>
/// Three decode outcomes with implicit values 0, 1 and 2.
/// </summary>
public enum DecodeToByteResult
{
    Success,
    Fail,
    Error,
}
