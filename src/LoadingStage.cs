/// <summary>
/// Two loading stages, APP = 0 and DATA = 1 by declaration order.
/// </summary>
public enum LoadingStage
{
    APP,
    DATA,
}
