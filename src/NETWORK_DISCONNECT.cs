/// <summary>
/// Disconnect reason sent in S:2-1; the value is also the index of its text in CStr.NETWORK_BROKENMSG_001.
/// </summary>
public enum NETWORK_DISCONNECT : byte
{
    NORMAL_EXIT = 0,
    LOCK_ACCOUNT = 5,
    RELOGIN = 44,
    LOGIN_PLAYER_MAX_NUM_FULL = 46,
    ChangeIP = 48,
    CLOSE_ICON = 67,
    SYSTEM_MAINTAIN_69 = 69,
    DISCONNECT_70 = 70,
    CREATCHARACTEREXCEED = 72,
    NOTCBQUALIFER = 73,
}
