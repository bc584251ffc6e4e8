/*
 * Drives an ad-offer panel: Awake builds a MobileADUnit and points its ready, end, fail and close
 * callbacks, plus MovieInfo's end and fail callbacks, at this component's handlers. Init resets
 * the panel to the asking state, and Agree starts the kind chosen by ADKind, either requesting a
 * network ad and waiting or playing the movie at once. The ad unit or movie then calls ReadyAD,
 * which hides the panel, and later EndingAD or FailAD, which bring it back with a result message.
 * Awake must run before Init, because Init may overwrite the end callback that Awake set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class ADAsk : MonoBehaviour {

    public GameObject main;
    public Text Title;
    public Text Desc;
    public Button NO;
    public Button OK;
    public Text Notxt;
    public Image Mask;
    public MovieInfo info;

    /// <summary>
    /// True from ReadyAD until the next end or fail handler; read through ADShowing.
    /// </summary>
    private bool OnAD = false;
    /// <summary>
    /// Mask colour captured in Awake; WaitingAD, FailAD and EndingAD put it back after ReadyAD
    /// turns the mask black.
    /// </summary>
    private Color BGMask;
    private ADStep _step;

    public bool ADShowing { get { return OnAD; } }

    public Action AgreeEvent;
    public Action RefuseEvent;
    public Action EndingEvent;

    private MobileADUnit ADUnit;
    private byte ADKind;   //1=google interstitial, 2=google rewardVideo, 3=影片

    private void Awake() {

        ADUnit = new MobileADUnit();

        ADUnit.Start();
        ADUnit.ReadyEvent = ReadyAD;
        ADUnit.EndEvent = EndingAD;
        ADUnit.FailEvent = FailAD;
        // Closing the ad counts as refusing, so RefuseEvent fires and the request UI hides.
        ADUnit.CloseEvent = Refuse;

        info.EndEvent = EndingAD;
        info.FailEvent = FailAD;

        NO.onClick.AddListener(Refuse);

        ADKind = 1;

        BGMask = Mask.color;
    }

    public void Init() {
        if (UIStation.Exist<LevelMainUI>()) {
            // Inside a level, a finished network ad skips the result panel and closes straight
            // away; the movie's end callback still goes to EndingAD.
            ADUnit.EndEvent = EndingAD_Game;
        }
        _step = ADStep.Ask;
        Desc.text = R_String.Get(106);
        Notxt.text = R_String.Get(108);
        NO.gameObject.SetActive(true);
        OK.gameObject.SetActive(true);

        switch (ADKind) {
            case 3: {
                    // The movie kind takes the first entry of the player's ad list, so that list
                    // needs at least one entry.
                    GS_ADData LinkData = PlayerControl.CurrentControl.PlayerData.ADList[0];
                    info.Init(LinkData);
                    break;
                }
        }
    }

    void Refuse() {
        UnityEngine.Debug.Log("Refuse");
        if (RefuseEvent != null) {
            RefuseEvent();
        }

        UIStation.Class<AbRequestUI>().Hide();
    }

    public void Agree() {
        UnityEngine.Debug.Log("Agree");
        switch (ADKind) {
            case 1:   //google interstitial
                ADUnit.RequestInterstitial();
                WaitingAD();
                break;
            case 2:   //google rewardVideo
                ADUnit.RequestRewardBasedVideo();
                WaitingAD();
                break;
            case 3:   //movie
                // A movie has no load wait, so the panel is hidden before playback starts.
                ReadyAD();
                info.PlayMovie();
                break;
        }
    }

    public void ReadyAD() {
        OnAD = true;

        main.SetActive(false);
        Mask.color = Color.black;

    }

    public void FailAD() {
        OnAD = false;

        _step = ADStep.End;
        main.SetActive(true);
        Desc.text = R_String.Get(107);

        Notxt.text = R_String.Get(108);
        NO.gameObject.SetActive(true);
        OK.gameObject.SetActive(false);
        Mask.color = BGMask;
    }

    /// <summary>
    /// Both buttons are hidden, so the panel only moves on when the ad unit calls ReadyAD or
    /// FailAD.
    /// </summary>
    public void WaitingAD() {
        Desc.text = R_String.Get(106);

        OK.gameObject.SetActive(false);
        NO.gameObject.SetActive(false);
        Mask.color = BGMask;
    }

    public void EndingAD() {
        OnAD = false;

        _step = ADStep.End;
        main.SetActive(true); 
        Desc.text = R_String.Get(109);

        Notxt.text = R_String.Get(110);
        NO.gameObject.SetActive(true);
        OK.gameObject.SetActive(false);
        Mask.color = BGMask;

        if (EndingEvent != null) {
            EndingEvent();
        }
    }

    /// <summary>
    /// EndingEvent runs before Refuse, so its subscribers act before RefuseEvent fires and the
    /// request UI is hidden.
    /// </summary>
    public void EndingAD_Game() {
        OnAD = false;
        _step = ADStep.End;
        main.SetActive(false);
        if (EndingEvent != null) {
            EndingEvent();
        }
        Refuse();
    }
}

/// <summary>
/// Init assigns Ask and the end and fail handlers assign End; Play is not assigned in this class.
/// </summary>
public enum ADStep : byte {
    Ask,
    Play,
    End
}
