/// <summary>
/// R_Setting ids.
/// </summary>
public enum DisplayTypes
{
    Interval = 3,
}
