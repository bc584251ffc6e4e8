/*
 * Samples the frame rate every half second, broadcasting each sample through the shared
 * ClientListener and raising messages when the rate stays low and when it recovers. Update adds a
 * per-frame rate, and once the countdown passes zero it averages, resets, sends FPS_VALUE and then
 * runs the low-rate check.
 */
using UnityEngine;
/// <summary>
/// FPS動態調整類別
/// </summary>
public class FramesPerSecond : MonoBehaviour {
    /// <summary>
    /// Only the first instance is kept. A later one disables and destroys itself.
    /// </summary>
    public static FramesPerSecond Instance { get; private set; }
    public const float Interval = 0.50f; //取樣間隔時間
    private float _fpsSum;
    private int _frames;
    private float _timeCD = 0;
    private float _fps = 0;

    /// <summary>
    /// FPS低於指定數值則判定為低幀數
    /// </summary>
    public ushort LowFPS = 15;
    public float LowFPSInterval = 5.00f;
    private float _timeLowFPS = 5.00f;

    void Awake() {
        if (Instance) {
            this.enabled = false;
            Destroy(this);
            return;
        }
        Instance = this;
    }

    void Start() {
        _timeCD = Interval;
    }

    void OnDestroy() {
        if (this != Instance) return;
        Instance = null;
    }

    public float fps { get { return _fps; } }

    // Update is called once per frame
    void Update() {
        //計時份
        _timeCD -= Time.deltaTime;
        // Frame rate of this frame scaled by timeScale: at timeScale 1 and deltaTime 0.02 it adds
        // 50.
        _fpsSum += Time.timeScale / Time.deltaTime;
        ++_frames;
        //計算份
        if (_timeCD <= 0) {
            _fps = _fpsSum / _frames;

            _timeCD = Interval;
            _fpsSum = 0;
            _frames = 0;
            CommonObject<ClientListener>.Object.Send(GameObserver.FPS_VALUE);
            DetecteLowFPS();
        }
    }

    private void DetecteLowFPS() {
        // _timeLowFPS is a state: 0 idle, positive a realtime deadline, -1 low already reported;
        // the initial 5 acts as a deadline five seconds after startup.
        if (_timeLowFPS == 0) {
            _timeLowFPS = Time.realtimeSinceStartup + LowFPSInterval;
        } else if (_timeLowFPS < 0) { //達成偵測時間
            if (_fps > LowFPS) {    //轉回正常
                _timeLowFPS = 0;
                CommonObject<ClientListener>.Object.Send(GameObserver.FPS_LOW_TO_NORMAL);
            }
        } else if (Time.realtimeSinceStartup >= _timeLowFPS) { //低幀數
            _timeLowFPS = -1;
            CommonObject<ClientListener>.Object.Send(GameObserver.FPS_LOW);
        } else if (fps > LowFPS && _timeLowFPS != 0) { //還未達成偵測時間，但幀數已正常化
            _timeLowFPS = 0;
        }
    }
}
