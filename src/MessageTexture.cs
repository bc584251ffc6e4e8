/// <summary>
/// R_Message ids of the login dialogs.
/// </summary>
public enum MessageTexture : ushort
{
    No8_NoAccept = 8,
    LoadingActivity10 = 10,
    mask_10 = 10,
    上線連線步驟_012 = 12,
    No15_Account_Regist_Success = 15,
    No16_Connection_Exception = 16,
}
