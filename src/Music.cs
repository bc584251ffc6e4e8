/// <summary>
/// R_Sound ids of the practice stage.
/// </summary>
public static class Music
{
    public const int MainStageBGM = 3;
    public const int TouchCondition = 4;
    public const int EffectPassTopic = 5;
    public const int AnswerCorrect = 6;
    public const int AnswerError = 7;
}
