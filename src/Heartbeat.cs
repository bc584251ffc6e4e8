/*
 * Measures round-trip latency to the game server with a state machine that advances each frame,
 * and exposes the resulting signal quality. Update checks device reachability and the player's
 * network connection. Once the client is Entered, it sends Send_Login_8, adds to PingWaitTime
 * until CallbackPingCompleted reports a reply, records that time as PingTime, waits
 * HeartbeatInterval seconds, and starts over. IsGoodSignal and IsBadSignal read these timings.
 * OnApplicationPause and CheckResetPing move the cycle from outside.
 */
using UnityEngine;

public sealed class Heartbeat
{
    /// <summary>
    /// Both values are in seconds. HeartbeatInterval is the wait between measurements and also the
    /// timeout used by CheckResetPing and IsBadSignal.
    /// </summary>
    const float HeartbeatInterval = 7.0f;
    const float GoodSignalInterval = 2.0f;

    // 顯示網路連線慢
    private float _Counter;

    // 開始測量延遲
    private bool _isStartPing;

    // 測量延遲完成
    private bool _isPingCompleted;

    // 取得新的連線資訊
    private float _waitOneTime;
    /// <summary>
    /// Set by CallbackPingCompleted. _isPingCompleted differs from it: that flag marks that the
    /// reply has already been recorded into PingTime.
    /// </summary>
    private bool _isPingReplied;

    public Heartbeat()
    {
    }

    // 網路連線
    public bool IsReachability { get; private set; }

    // 遊戲連線
    public bool IsConnected { get; private set; }

    // 連線時間
    public float PingTime { get; private set; }

    // 測試連線時間
    public float PingWaitTime { get; private set; }

    // 連線中斷
    public bool IsSocketShutdown { set; get; }

    /// <summary>
    /// Assigning any value resets the cycle flags, so the next Entered frame starts a new
    /// measurement; the value itself is not stored.
    /// </summary>
    public string ConnectIP { set {
            _isPingCompleted = false;
            _isStartPing = false;
            IsSocketShutdown = false;
        } }

    /// <summary>
    /// The next Update after this call records the elapsed wait as PingTime.
    /// </summary>
    public void CallbackPingCompleted()
    {
        _isPingReplied = true;
    }

    // Heartbeat顯示斷線
    // ※切換背景會改變Unity的幀率
    public void CheckResetPing()
    {
        // When no reply has come within 7 seconds, the wait so far becomes PingTime and a new
        // request starts. Example: a wait of 7.2 gives PingTime 7.2 and PingWaitTime 0.
        if (PingWaitTime >= HeartbeatInterval)
        {
            PingTime = PingWaitTime;
            PingWaitTime = 0.0f;
            _isStartPing = false;
        }
    }

    public void Update()
    {
        // While the app is paused nothing advances, including the one-second counter.
        if (GameLaunchTask.Instance.AppPause == true) return;
        _Counter = _Counter + Time.deltaTime;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 網路中斷
            IsSocketShutdown = false;
            IsReachability = false;
            IsConnected = false;
            PingTime = 0.0f;
            PingWaitTime = 0.0f;
        }
        else
        {
            IsReachability = true;
            // 檢查連線狀態
            if (PlayerControl.CurrentControl == null || PlayerControl.CurrentControl.Network == null)
            {
                IsConnected = false;
            }
            else
            {
                IsConnected = PlayerControl.CurrentControl.Network.IsConnected;
            }

            if (IsConnected == false)
            {
                // 連線中斷
                IsSocketShutdown = false;
                PingTime = 0.0f;
                PingWaitTime = 0.0f;
                _isStartPing = false;
            }
            else if(ClientTask.Instance.State==ClientState.Entered)
            {
                if (_isStartPing == false)
                {
                    // 開始測量延遲
                    _isStartPing = true;
                    _isPingReplied = false;
                    _isPingCompleted = false;
                    PingWaitTime = 0.0f;
                    // Each restart of the cycle sends exactly one request.
                    PlayerControl.CurrentControl.Send_Login_8();
                }
                else if (_isPingReplied == false)
                {
                    // 取得新的連線資訊
                    PingWaitTime = PingWaitTime + Time.deltaTime;
                }
                else if (_isPingCompleted == false)
                {
                    _isPingCompleted = true;
                    // The recording frame adds one more frame's delta before copying the total
                    // into PingTime.
                    PingWaitTime = PingWaitTime + Time.deltaTime;
                    PingTime = PingWaitTime;
                    _waitOneTime = 0.0f;
                }
                else
                {
                    // 每隔固定時間，測量一次
                    _waitOneTime = _waitOneTime + Time.deltaTime;
                    // Example: with a reply after 0.4 seconds, a new measurement starts about 7.4
                    // seconds after the previous one.
                    if (_waitOneTime >= HeartbeatInterval)
                    {
                        _waitOneTime = 0.0f;
                        _isStartPing = false;
                    }
                }
            }
        }

        if (_Counter >= 1.0f)
        {
            //網路狀態判斷顯示
            _Counter = 0.0f;
            // PingWaitTime is zeroed whenever the connection is down, so this float text can only
            // appear while a reply is overdue.
            if (PingWaitTime > GoodSignalInterval)
            {
                MessageDialog.ShowFloatText(9);
            }
        }
    }

    // 網路訊號
    public bool IsGoodSignal
    {
        get
        {
            // Example: a PingTime of 1.5 with a PingWaitTime of 0.3 counts as good; a PingTime of
            // 2.0 does not.
            return IsConnected && 
                   (PingTime < GoodSignalInterval && PingWaitTime < GoodSignalInterval);
        }
    }

    // 網路訊號
    public bool IsBadSignal
    {
        get
        {
            // This is true only while a reply is still pending; CheckResetPing zeroes PingWaitTime
            // after 7 seconds, which clears it.
            return IsConnected &&
                   PingWaitTime > HeartbeatInterval;
        }
    }

    /// <summary>
    /// On resume, PingTime is set to HeartbeatInterval so that IsGoodSignal reads false until a
    /// later measurement replaces it. Setting _isStartPing also keeps Update from sending a new
    /// request on this frame.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
            return;

        // 畫面切換至前景
        _isStartPing = true;
        PingTime = HeartbeatInterval;
        PingWaitTime = 0;
    }

    public void OnGUI()
    {
    }
}
