/*
 * Exam hall screen. On each show, SetData fills the player's details and picks the panel from the
 * exam Status, using Announcemen's _CanJoin flag to decide whether contestant info appears. A
 * correct password sets that flag, then calls ExamManager.ParticipateStage and
 * PlayerControl.SendEnter. Hiding or going back resets the flag.
 */
using UnityEngine;

public class AnnouncemenUI : UIController
{
    AnnouncemenView _view;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<AnnouncemenView>();

        _view.GoBack.onClick.AddListener(GoBack);
        _view.FBShare.onClick.AddListener(FBShare);
        _view.GoBack2.onClick.AddListener(GoBack);
        _view.CheckPwd.onClick.AddListener(CheckPwd);

        EventHandler.OnShowForm = SetData;
        EventHandler.OnHideForm = OnHideForm;
    }

    public void GoBack()
    {
        Announcemen.Instance._CanJoin = false;
        Hide();
    }

    public void OnHideForm()
    {
        Announcemen.Instance._CanJoin = false;
    }


    protected override void OnBackPressed()
    {
        GoBack();
    }

    public void FBShare()
    {
        // Skips both the sound and the link when string 7 is empty.
        if (string.IsNullOrEmpty(R_String.Get(7)))
        {
            return;
        }

        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        Application.OpenURL(R_String.Get(7));
    }

    public void CheckPwd()
    {
        // A PassWord of 0 skips the check. Otherwise the input must match its decimal text
        // exactly: with 1234, only "1234" passes and " 1234" fails.
        if (ExamManager.Instance._info.PassWord != 0 && _view.InputPwd.text != ExamManager.Instance._info.PassWord.ToString())
        {
            //設定檔找不到時：您輸入的密碼不正確，請重新輸入。
            MessageDialog.Show(33);
            return;
        }

        Announcemen.Instance._CanJoin = true;
        ExamManager.Instance.ParticipateStage();
        PlayerControl.CurrentControl.SendEnter(ExamManager.Instance._info.PassWord);
    }

    public void SetData()
    {
        _view.ic_Head.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID);

        _view.Num.text = R_String.Get(239) + ExamManager.Instance._info.Num.ToString();
        _view.ID.text = R_String.Get(241) + PlayerControl.CurrentControl.PlayerData.CardID.ToString();
        _view.Name.text = R_String.Get(242) + PlayerControl.CurrentControl.PlayerData.Name;
        _view.School.text = R_String.Get(243) + PlayerControl.CurrentControl.PlayerData.AliasName;

        // NotOpen and Close show the closed panel and reset _CanJoin. CanEnter and Start show the
        // password panel, with the input row only when PassWord is nonzero. Any other status
        // leaves through GoBack.
        switch (ExamManager.Instance._info.Status)
        {
            case (byte)_ExamState.NotOpen:
            case (byte)_ExamState.Close:
                _view.Hall_NotOpen.SetActive(true);
                _view.Hall_OpenPwd.SetActive(false);
                _view.Hall_ContestantsInfo.SetActive(false);

                Announcemen.Instance._CanJoin = false;
                break;
            case (byte)_ExamState.CanEnter:
                _view.Hall_NotOpen.SetActive(false);
                _view.Hall_OpenPwd.SetActive(true);
                _view.Hall_ContestantsInfo.SetActive(Announcemen.Instance._CanJoin);
                _view.Hall_InputPwd.SetActive(ExamManager.Instance._info.PassWord != 0);
                break;
            case (byte)_ExamState.Start:
                _view.Hall_NotOpen.SetActive(false);
                _view.Hall_OpenPwd.SetActive(true);
                _view.Hall_ContestantsInfo.SetActive(Announcemen.Instance._CanJoin);
                _view.Hall_InputPwd.SetActive(ExamManager.Instance._info.PassWord != 0);
                break;
            default:
                GoBack();
                break;
        }

        // This also runs after GoBack in the default case, so the loading overlay is hidden
        // whichever branch ran.
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
    }

    public void UpdateJoinInfo()
    {
        _view.Hall_OpenPwd.SetActive(false);
        _view.Hall_ContestantsInfo.SetActive(true);

        // If the game has already started, the screen closes right after switching to contestant
        // info.
        if (ExamManager.Instance.GameIsStart)
        {
            GoBack();
        }
    }

    public void UpdateNum(uint Num)
    {
        _view.Num.text = R_String.Get(239) + Num.ToString();
    }
}
