/*
 * Byte-backed enum telling a normal login from a new-account login.
 */
using UnityEngine;
#region 7gui ウィンドウに使用する
//------------
public enum LOGIN_WAY : byte
{
    NORMAL = 0,
    NEWACCOUNT = 1,
}
#endregion
