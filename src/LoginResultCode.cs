/// <summary>
/// Login result sent by the server; the value is also the index of its text in CStr.LoginResult.
/// </summary>
public enum LoginResultCode : byte
{
    ACCOUNT_NOT_FOUND = 12,
}
