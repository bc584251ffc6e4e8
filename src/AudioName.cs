/// <summary>
/// R_Sound ids of interface sounds.
/// </summary>
public static class AudioName
{
    public const int UIBtn_A = 1;
}
