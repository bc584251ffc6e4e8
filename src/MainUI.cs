/*
 * Sets the main menu's localized labels on creation, shows the exam badge from
 * ExamManager.CanJoin, and subscribes to ClientListener for direct-link messages; the hide
 * callback removes that subscription. When such a message arrives and the live video is not
 * paused, the video is restarted on the player's direct link, or with a plain Play when there is
 * none.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : UIController, IGameListener
{
    public UI_Main bigmap;

    protected override void Create()
    {
        this.bigmap = base.PrefabObject.GetComponent<UI_Main>();
        this.bigmap.Lblexam.text = R_String.Get(1);
        this.bigmap.Lblexercise.text = R_String.Get(3);
        this.bigmap.Lblsetting.text = R_String.Get(5);
        this.bigmap.Lblshop.text = R_String.Get(6);
        this.bigmap.Lblfanse.text = R_String.Get(4);
        this.bigmap.LightTxt1.text = R_String.Get(0x8f);
        this.bigmap.LightTxt2.text = R_String.Get(0x90);
        this.bigmap.LightTxt3.text = R_String.Get(0x91);
        this.bigmap.LightTxt4.text = R_String.Get(0x92);
        this.bigmap.LightTxt5.text = R_String.Get(0x93);
        this.bigmap.LightTxt6.text = R_String.Get(0x94);
        this.JoinExam();
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetDirectLink);
        EventHandler.OnHideForm = new Action(this.OnFormHide);
    }

    public void JoinExam()
    {
        this.bigmap.HasExam.SetActive(ExamManager.Instance.CanJoin);
    }

    public void CheckMask()
    {
        this.bigmap.Mask.SetActive(false);
    }

    public void OnFormHide()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetDirectLink);
    }

    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.GetDirectLink)
        {
            // A paused video is left alone; UI_Main.Update pauses it away from the main screen and
            // switches links itself when playback resumes.
            if (this.bigmap.ic_LiveVideo.Paused)
            {
                return;
            }
            string directLink = PlayerControl.CurrentControl.PlayerData.DirectLink;
            if (string.IsNullOrEmpty(directLink))
            {
                this.bigmap.ic_LiveVideo.Stop();
                this.bigmap.ic_LiveVideo.Play();
            }
            else
            {
                this.bigmap.ic_LiveVideo.Stop();
                this.bigmap.ic_LiveVideo.Play(directLink);
            }
        }
    }
}
