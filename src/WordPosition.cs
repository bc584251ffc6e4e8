/// <summary>
/// Side of a word; Left and Right are also the columns of the words table, Null is an unanswered slot.
/// </summary>
public enum WordPosition
{
    Left = 0,
    Right = 1,
    Null = 100,
}
