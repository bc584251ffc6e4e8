/*
 * Runs the main screen's view. Awake wires the buttons and sound toggle, initializes the live
 * video and hides it. Update keeps the video volume in step with VideoSoundIsOn every frame. It
 * also pauses the video while the main UI is not on top, and otherwise resumes or starts it,
 * switching between the player's direct link and the default source when a link appears or
 * disappears. The exam, settings and mask logic branch on GManager.Instance.Competence and the
 * player's sign flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_Main : UnityEngine.MonoBehaviour
{
    [Header("影片音效開關")]
    public Toggle ic_SoundOn;

    public Image ic_ON;

    public Image ic_OFF;

    [Header("影片區")]
    public ComVideoPlayer ic_LiveVideo;

    public GameObject VideoMask;

    [Header("挑戰區")]
    public Button exam;

    public Button exercise;

    public Text Lblexam;

    public Text Lblexercise;

    public GameObject HasExam;

    public Text LightTxt1;

    public Text LightTxt2;

    public Text LightTxt3;

    public Text LightTxt4;

    public Text LightTxt5;

    public Text LightTxt6;

    [Header("功能區")]
    public Button setting;

    public Button shop;

    public Button fanse;

    public Text Lblsetting;

    public Text Lblshop;

    public Text Lblfanse;

    public GameObject Mask;

    /// <summary>
    /// Holds the last applied VideoSoundIsOn value; Update compares against it so the volume is
    /// reapplied only when the preference changes.
    /// </summary>
    private bool SoundSwitch;

    private void Awake()
    {
        this.SoundUpdate();
        // isOn is set before the listener is added, so this assignment does not trigger it; the
        // listener ignores the toggle value and rereads the preference through SoundUpdate.
        this.ic_SoundOn.isOn = this.SoundSwitch;
        this.ic_SoundOn.onValueChanged.AddListener(delegate (bool isOn)
        {
            this.SoundUpdate();
        });
        this.exam.onClick.AddListener(new UnityEngine.Events.UnityAction(this.GoExam));
        this.exercise.onClick.AddListener(new UnityEngine.Events.UnityAction(this.GoExercise));
        this.setting.onClick.AddListener(new UnityEngine.Events.UnityAction(this.GoSetting));
        this.shop.onClick.AddListener(new UnityEngine.Events.UnityAction(this.GoShop));
        this.fanse.onClick.AddListener(new UnityEngine.Events.UnityAction(this.GoFanse));
        this.ic_ON.gameObject.SetActive(SetPreference.Self.VideoSoundIsOn);
        this.ic_OFF.gameObject.SetActive(!SetPreference.Self.VideoSoundIsOn);
        // The video starts hidden; Update turns it on only once FirstPlay reports true.
        this.ic_LiveVideo.InitOnce();
        this.ic_LiveVideo.InitOnce_Advertise();
        this.ic_LiveVideo.gameObject.SetActive(false);
        this.CheckMask();
    }

    private void Update()
    {
        if (this.SoundSwitch != SetPreference.Self.VideoSoundIsOn)
        {
            this.SoundUpdate();
        }
        if (this.ic_LiveVideo == null)
        {
            return;
        }
        // Nothing below runs until the player reports ready.
        if (!this.ic_LiveVideo.IsReady)
        {
            return;
        }
        // The pause here is what MainUI.OnMessage checks before restarting playback.
        if (!UIStation.Instance.AtMainUI())
        {
            this.ic_LiveVideo.Pause();
        }
        else
        {
            // On resume, playback is restarted on the direct link if one exists but the player is
            // not directing, or on the default source if the link has gone while directing.
            if (this.ic_LiveVideo.CanContinue())
            {
                this.ic_LiveVideo.ContinuePlay();
                string directLink = PlayerControl.CurrentControl.PlayerData.DirectLink;
                if (!string.IsNullOrEmpty(directLink) && !this.ic_LiveVideo.Directing)
                {
                    this.ic_LiveVideo.Stop();
                    this.ic_LiveVideo.Play(directLink);
                }
                else if (string.IsNullOrEmpty(directLink) && this.ic_LiveVideo.Directing)
                {
                    this.ic_LiveVideo.Stop();
                    this.ic_LiveVideo.Play();
                }
            }
            else if (!this.ic_LiveVideo.FirstPlay())
            {
                string directLink = PlayerControl.CurrentControl.PlayerData.DirectLink;
                if (!string.IsNullOrEmpty(directLink) && !this.ic_LiveVideo.Directing)
                {
                    this.ic_LiveVideo.Stop();
                    this.ic_LiveVideo.Play(directLink);
                }
                else if (string.IsNullOrEmpty(directLink) && this.ic_LiveVideo.Directing)
                {
                    this.ic_LiveVideo.Stop();
                    this.ic_LiveVideo.Play();
                }
                else
                {
                    this.ic_LiveVideo.Play();
                }
            }
            // The video is shown and its mask hidden only after the first play.
            this.ic_LiveVideo.gameObject.SetActive(this.ic_LiveVideo.FirstPlay());
            this.VideoMask.SetActive(!this.ic_LiveVideo.FirstPlay());
        }
    }

    private void SoundUpdate()
    {
        this.SoundSwitch = SetPreference.Self.VideoSoundIsOn;
        // Volume is all or nothing: 1 when sound is on, 0 when it is off.
        float volume = (!this.SoundSwitch) ? 0f : 1f;
        this.ic_LiveVideo.ic_MediaPlayer.SetVolume(volume);
        this.ic_ON.gameObject.SetActive(this.SoundSwitch);
        this.ic_OFF.gameObject.SetActive(!this.SoundSwitch);
    }

    /// <summary>
    /// A nonzero Competence opens the announcement UI and returns before the click sound. Otherwise
    /// signs 12, 11 and 2001 are checked in that order and the first match wins, so a player
    /// holding both 11 and 2001 goes to RegisteredUI. Sign 2001 shows dialog 26, whose command runs
    /// GoAdMob.
    /// </summary>
    private void GoExam()
    {
        if (GManager.Instance.Competence != 0)
        {
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            Announcemen.Instance.OpenUI();
            return;
        }
        if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(12))
        {
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            Announcemen.Instance.OpenUI();
        }
        else if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(11))
        {
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            UIStation.Class<RegisteredUI>().Show();
        }
        else if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(2001))
        {
            MessageDialog.Show(26, null, new MessageDialog.DialogCommand(this.GoAdMob), null);
        }
        else
        {
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            UIStation.Class<TestNoteUI>().Show();
        }
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
    }

    /// <summary>
    /// ADShowProcess runs as AbRequestUI's show callback; it hides the loading screen, sets the
    /// agree and refuse actions, and calls sendAgree. Both actions start the exam in
    /// OneLifeOneStageDescount mode.
    /// </summary>
    private void GoAdMob()
    {
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
        UIStation.Class<AbRequestUI>().Show(new Action(this.ADShowProcess));
    }

    private void ADShowProcess()
    {
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
        UIStation.Class<AbRequestUI>().SetAgree(new Action(this.ADAgree));
        UIStation.Class<AbRequestUI>().SetRefuse(new Action(this.ADRefuse));
        UIStation.Class<AbRequestUI>().sendAgree();
    }

    private void ADAgree()
    {
        ExamManager.Instance.ExamStart(ExamMode.OneLifeOneStageDescount);
    }

    private void ADRefuse()
    {
        ExamManager.Instance.ExamStart(ExamMode.OneLifeOneStageDescount);
    }

    private void GoExercise()
    {
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        UIStation.Class<LevelMainUI>().Show();
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
    }

    /// <summary>
    /// Competence 1 opens the GManager UI; any other value opens the settings UI.
    /// </summary>
    private void GoSetting()
    {
        byte competence = GManager.Instance.Competence;
        if (competence == 1)
        {
            GManager.Instance.OpenUI();
        }
        else
        {
            UIStation.Class<SetPreferenceUI>().Show();
        }
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
    }

    private void GoShop()
    {
        UIStation.Class<ParticeUI>().Show();
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
    }

    private void GoFanse()
    {
        // String 7 is opened only when it is non-empty; the LoseUI link share passes the same
        // string.
        if (string.IsNullOrEmpty(R_String.Get(7)))
        {
            return;
        }
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        Application.OpenURL(R_String.Get(7));
    }

    /// <summary>
    /// Any nonzero Competence hides the mask; otherwise the mask stays up until the player holds
    /// sign 3.
    /// </summary>
    private void CheckMask()
    {
        if (GManager.Instance.Competence != 0)
        {
            this.Mask.SetActive(false);
            return;
        }
        if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3))
        {
            this.Mask.SetActive(true);
        }
        else
        {
            this.Mask.SetActive(false);
        }
    }
}
