/// <summary>
/// Connection state of the client; ClientTask acts only when it changes.
/// </summary>
public enum ClientState
{
    None = 0,
    ConnectNone = 1,
    Connecting = 2,
    Entered = 3,
}
