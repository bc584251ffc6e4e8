/*
 * Integer keys for observed client-side values, such as player resources, and for server events.
 */
using UnityEngine;
/// <summary>
/// クライアント側での見られる変数
/// 
/// </summary>
public enum ClientObserver : int
{
    INIT_ID = 5,
    levelUp = 6,
    ExpUP = 7,
    PlayerStamina = 8,
    PlayerEnergy = 9,
    PlayerDiamond = 10,
    PlayerGold = 11,
    PlayerPoint = 12,
    // 認証
    UpdateCountSign = 13,

    /// <summary>
    /// Members from here on take implicit values counting up from 14.
    /// </summary>
    GSTimeUpdate,
    Notice,
    GetDirectLink ,            // DirectLink
    ServerSignUpdateEvent,
}
