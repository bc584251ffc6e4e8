/*
 * Controls the registration form. Create fills every label from the string tables and hooks the
 * send button and the show and hide form events. It also loads the player's portrait when static
 * sign 4 is set. CheckandSend requires that sign and valid input. It then copies name, gender,
 * birthday, city and unit into the current player's data and sends a role edit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegisteredUI : UIController {
    public const ushort MESSAGE_35 = 35;

    private UI_Registered _reg;

    protected override void Create() {
        _reg = PrefabObject.GetComponent<UI_Registered>();
        // The component stays disabled until every label is set, and is enabled again after the
        // last one.
        _reg.enabled = false;

        _reg.ic_Title.text = R_String.Get(355);
        _reg.ic_Note.text = R_Term.Get(2);

        _reg.Title.text = R_String.Get(203);
        _reg.Note.text = R_String.Get(204);
        _reg.SelTxt.text = R_String.Get(205);
        _reg.SexTxt.text = R_String.Get(206);
        _reg.NameLbl.text = R_String.Get(207);
        _reg.pName.text = R_String.Get(208);
        _reg.birthDay.text = R_String.Get(213);
        _reg.Address.text = R_String.Get(209);
        _reg.LocAddress.text = R_String.Get(210);
        _reg.UnitTitle.text = R_String.Get(211);
        _reg.UnitTxt.text = R_String.Get(212);
        _reg.SendLbl.text = R_String.Get(216);
        this._reg.Send.onClick.AddListener(CheckandSend);

        this._reg.DollName.text = R_String.Get(58);
        _reg.DollTalk.text = R_String.Get(201);
        _reg.CoutinueTxt.text = R_String.Get(202);

        _reg.enabled = true;

        if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(4))
        {
            ReadHead();
        }

        // Assignment replaces any handler set earlier on these events.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    private void OnShowForm()
    {
        if (UIStation.Exist<TranscriptsUI>())
        {
            UIStation.Class<TranscriptsUI>().Hide();
        }
        // Showing the form hides an open transcripts screen and shows the read-data loading
        // indicator.
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
    }

    public void ReadHead()
    {
        ImageManageExtension.LoadPersonalImage(_reg.Head, PlayerControl.CurrentControl.PlayerData.CardID, PlayerControl.CurrentControl.PlayerData.FacebookUserID);
    }

    private void OnHideForm()
    {
    }

    void CheckandSend() {
        // Without sign 4 the player sees message 30, and the input is never checked.
        if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(4)) {
            MessageDialog.Show(30);
            return;
        }
        if (!_reg.CheckInput()) {
            return;
        }

        PlayerControl.CurrentControl.PlayerData.Name = _reg.pName.text;
        // Gender is 1 when the Sex_M control is interactable, otherwise 0.
        PlayerControl.CurrentControl.PlayerData.Gender = _reg.Sex_M.interactable ? (byte)1 : (byte)0;
        // The captions are parsed as numbers: year as ushort, month and day as byte. A non-numeric
        // or out-of-range caption makes Convert throw before anything is sent.
        PlayerControl.CurrentControl.PlayerData.SetBirthday(
         Convert.ToUInt16(_reg.birthYY.captionText.text),
         Convert.ToByte(_reg.birthMM.captionText.text),
         Convert.ToByte(_reg.birthDD.captionText.text)
     );
        // Dropdown positions are stored directly as byte IDs.
        PlayerControl.CurrentControl.PlayerData.CityID = (byte)_reg.LAddress.value;
        PlayerControl.CurrentControl.PlayerData.Unit = (byte)_reg.LUnit.value;


        PlayerControl.CurrentControl.Send_RoleEdit();
    }
}
