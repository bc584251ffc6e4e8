/// <summary>
/// Whether the player is playing, with the explicit values 0 and 1.
/// </summary>
public enum PlayerState
{
    NotPlaying = 0,
    Playing = 1,
}
