/// <summary>
/// R_Sound ids.
/// </summary>
public enum eSoundItem
{
    None = 0,
}
