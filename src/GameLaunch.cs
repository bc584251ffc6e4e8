/*
 * Passes its GameObject to App.Run on wake and removes this component 300 seconds later.
 */
using UnityEngine;

/// <summary>
/// 啟動遊戲
/// </summary>
public sealed class GameLaunch : MonoBehaviour {

    void Awake() {
        App.Run(gameObject);

        Destroy(this, 300);
    }
}
