/// <summary>
/// R_Sound ids of the exam.
/// </summary>
public static class SoundClip
{
    public const int Sound_fx_Timer = 8;
    public const int Sound_fx_Timer_Timeout = 9;
    public const int Sound_fx_correct = 10;
    public const int Sound_fx_wrong = 11;
}
