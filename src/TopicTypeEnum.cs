/// <summary>
/// Answer of a topic, the same numbers as WordPosition.
/// </summary>
public enum TopicTypeEnum
{
    Abort = 0,
    Noil = 1,
}
