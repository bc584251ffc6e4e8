/// <summary>
/// Reasons for showing the loading screen; several can be set at once.
/// </summary>
[System.Flags]
public enum LoadingKind
{
    None = 0,
    Connect = 1,
    ReadData = 2,
}
