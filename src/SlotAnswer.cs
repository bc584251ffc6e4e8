/// <summary>
/// Three slot outcomes: Correct, Wrong and Ignore, valued 0 to 2 implicitly.
/// </summary>
public enum SlotAnswer
{
    Correct,
    Wrong,
    Ignore,
}
