/*
 * Prepares and plays a YouTube video ad through a MediaPlayerCtrl. Init picks the link from the ad
 * data, shows a thumbnail and starts Process_YoutubeVedio, which resolves a stream url and
 * installs the player's first-frame, end and error callbacks. The video loads paused until
 * PlayMovie sets playMode, starts playback and tweens the player into a rotated full-screen pose.
 * When playback ends, the pose is reversed, the player is unloaded and EndEvent fires before an
 * exam starts. Load or playback failures raise FailEvent instead. ADAsk.Awake assigns both events.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// 影片主角控制
/// </summary>

public class MovieInfo : MonoBehaviour {

    /// <summary>
    /// YouTube影片預設網址
    /// </summary>
    private string Link = "http://www.youtube.com/watch?v=ePVJdev77Gw";

    [Header("影片")]
    public GameObject Youtube;
    public Button YoutubeBtn;
    public GameObject VideoPic;
    public RawImage ShowPic;

    public ADAsk _ask;

    public Action EndEvent;
    public Action FailEvent;

    private MediaPlayerCtrl _ctrl;
    private string url;

    #region 暫存資訊
    /// <summary>
    /// The raw PName from the ad data, kept even when it is empty; VideoClick opens this value, not
    /// the fallback Link.
    /// </summary>
    private string WebLink;
    /// <summary>
    /// Polled by the coroutine; RequestVideo sets it synchronously, so the wait loop exits without
    /// yielding.
    /// </summary>
    private bool GetUrl;
    #endregion

    /// <summary>
    /// 動畫參數
    /// </summary>
    private Vector3 startPos = new Vector3(0, -202.5f, 0), endPos = new Vector3(0f, -560, 0f);
    private Vector3 startRot = new Vector3(0f, 0, 0f), endRot = new Vector3(0f, 0f, -90f);
    private Vector3 startScale = new Vector3(1, 1, 0), endScale = new Vector3(1.8f, 1.6f, 0f);

    private void Awake() {

        // 呼叫影片主角
        _ctrl = Youtube.GetComponent<MediaPlayerCtrl>();

        // 關閉影片
        Youtube.SetActive(false);
    }

    #region 紀錄資訊
    /// <summary>
    /// False after Init and true after PlayMovie; the first-frame callback pauses the video while
    /// it is false, so the video preloads without playing.
    /// </summary>
    private bool playMode;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(GS_ADData LinkData) {
        playMode = false;
        WebLink = LinkData.PName;
        if (!string.IsNullOrEmpty(LinkData.PName)) {
            Link = LinkData.PName;
        }

        Youtube.SetActive(true);
        VideoPic.SetActive(true);

        string videoID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Link);

        // StartCoroutine runs the coroutine body at once up to its first yield, and that code
        // re-enables the controller.
        _ctrl.enabled = false;
        StartCoroutine(Process_YoutubeVedio());

        if (!string.IsNullOrEmpty(videoID)) {
            ImageManageExtension.LoadYoutubeHDSprite(ShowPic, videoID);
        }   
    }

    public void PlayMovie() {
        playMode = true;
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);

        VideoPic.gameObject.SetActive(false);
        _ctrl.Play();
        FullScreen();
    }

    private void FullScreen() {
        uTweenPosition.Begin(Youtube, startPos, endPos, 0.2F, 0F);
        uTweenRotation.Begin(Youtube, startRot, endRot, 0.2F, 0F);
        uTweenScale.Begin(Youtube, startScale, endScale, 0.2F, 0F);
    }

    private void EndScreen() {
        uTweenPosition.Begin(Youtube, endPos, startPos, 0.2F, 0F);
        uTweenRotation.Begin(Youtube, endRot, startRot, 0.2F, 0F);
        uTweenScale.Begin(Youtube, endScale, startScale, 0.2F, 0F);
    }

    /// <summary>
    /// Waits until RequestVideo sets GetUrl, then wires the player callbacks to the resolved url.
    /// </summary>
    private IEnumerator Process_YoutubeVedio() {

        _ctrl.enabled = true;
        GetUrl = false;

        RequestVideo();

        while (!GetUrl)
            yield return null;

        // A null url clears the target image and reports failure without installing any callbacks.
        if (url != null) {
            if (!String.IsNullOrEmpty(Link)) {
                _ctrl.OnVideoFirstFrameReady = () => {
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    if (!playMode) {
                        _ctrl.Pause();
                    }                    
                };
                // The pose is reversed and the player is rewound and unloaded before the object is
                // deactivated; EndEvent then runs before the exam starts.
                _ctrl.OnEnd = () => {
                    EndScreen();
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    _ctrl.UnLoad();
                    GC.Collect();
                    Youtube.SetActive(false);
                    if (EndEvent != null) {
                        EndEvent();
                    }
                    ExamManager.Instance.ExamStart(ExamMode.OneLifeOneStageDescount);
                };
                _ctrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) => {
                    _ctrl.Stop();
                    _ctrl.UnLoad();
                    GC.Collect();
                    if (FailEvent != null) {
                        FailEvent();
                    }
                };

                // Clearing the listeners first keeps repeated Init calls from stacking VideoClick.
                YoutubeBtn.onClick.RemoveAllListeners();
                YoutubeBtn.onClick.AddListener(VideoClick);

                _ctrl.m_strFileName = url;
                VideoPic.gameObject.SetActive(false);
                _ctrl.enabled = true;
            }
            else {
                _ctrl.Stop();
                _ctrl.UnLoad();
                GC.Collect();
                if (FailEvent != null) {
                    FailEvent();
                }
            }
        }
        else {
            _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
            if (FailEvent != null) {
                FailEvent();
            }
        }

    }

    void VideoClick() {
        Application.OpenURL(WebLink);
    }


    private void RequestVideo() {
        string videoID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Link);   // YouTube影片ID
        // Resolves the stream url from the id parsed out of Link; a null result sends the
        // coroutine down its failure branch.
        url = CommonObject<YoutubeVideo>.Object.RequestStreamVideo(videoID);

        GetUrl = true;

    }
}
