/// <summary>
/// R_Sound ids of the playground.
/// </summary>
public static class AudioClipList
{
    public const int Cancel = 12;
}
