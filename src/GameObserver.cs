/// <summary>
/// Game events sent through GameListener; ClientObserver's numbers start at 5.
/// </summary>
public enum GameObserver
{
    FPS_VALUE,
    FPS_LOW_TO_NORMAL,
    FPS_LOW,
}
