/// <summary>
/// Build switches: no editor assets, patch download from the file server, login to the game server.
/// </summary>
public class GlobalDefine
{
    public const bool LOAD_EDITOR_ASSET = false;
    public const bool LOAD_FTP = true;
    public const bool DO_LOGIN = true;
}
