/*
 * Controls the settings screen. Create takes the SetPreferenceView, shows the card ID, and wires
 * the close, back and info buttons. It then sets the toggles from SetPreference and only after
 * that attaches the toggle listeners. Each sound pair works as a toggle group: when one toggle
 * turns on, the handler stores which one it was and saves to PlayerPrefs, and for game sound it
 * also calls AudioClipManager.UpdatePreference. The contract, terms and about buttons share one
 * panel, ic_About, filling its title and text before showing it; Btn_Back hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPreferenceUI : UIController
{
    private SetPreferenceView _view;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<SetPreferenceView>();

        //卡片ID
        _view.ic_CardID.text = R_String.Get(372) + PlayerControl.CurrentControl.PlayerData.CardID.ToString();

        //點關閉按鈕
        _view.ic_Close.onClick.AddListener(() =>
        {
            Hide();
        });

        _view.Btn_Back.onClick.AddListener(() =>
        {
            _view.ic_About.SetActive(false);
        });

        //點兒契約書
        _view.Btn_Contract.onClick.AddListener(Btn_Contract);

        //點兒使用條款
        _view.Btn_Terms.onClick.AddListener(Btn_Terms);

        //點兒關於我們
        _view.Btn_About.onClick.AddListener(Btn_About);

        //點兒客服連線
        _view.Btn_Customer.onClick.AddListener(Btn_Customer);

        //更新預設參數
        this.UpdateUI();


        //音效開啟
        _view.ic_SoundOn.onValueChanged.AddListener((bool isOn) =>
        {
            this.OnToggleSound(_view.ic_SoundOn);
        });

        //音效關閉
        _view.ic_SoundOff.onValueChanged.AddListener((bool isOn) =>
        {
            this.OnToggleSound(_view.ic_SoundOff);
        });



        //影片音效開啟
        _view.ic_VideoSoundOn.onValueChanged.AddListener((bool isOn) =>
        {
            this.OnToggleVideoSound(_view.ic_VideoSoundOn);
        });

        //影片音效關閉
        _view.ic_VideoSoundOff.onValueChanged.AddListener((bool isOn) =>
        {
            this.OnToggleVideoSound(_view.ic_VideoSoundOff);
        });





    }

    //更新預設參數
    private void UpdateUI()
    {
        bool soundIsOn = SetPreference.Self.SoundIsOn;
        bool videosoundIsOn = SetPreference.Self.VideoSoundIsOn;


        // Clearing the group first and then turning one toggle on leaves the stored choice as the
        // selected toggle.
        _view.ic_SoundOn.group.SetAllTogglesOff();
        if (soundIsOn)
        {
            _view.ic_SoundOn.isOn = true;
            _view.ic_SoundOn.Select();

        }
        else
        {
            _view.ic_SoundOff.isOn = true;
            _view.ic_SoundOff.Select();
        }


        _view.ic_VideoSoundOn.group.SetAllTogglesOff();
        if (videosoundIsOn)
        {
            _view.ic_VideoSoundOn.isOn = true;
            _view.ic_VideoSoundOn.Select();
        }
        else
        {
            _view.ic_VideoSoundOff.isOn = true;
            _view.ic_VideoSoundOff.Select();
        }
    }

    private void OnToggleSound(Toggle toggle)
    {
        // Switching the group fires onValueChanged on both toggles, and only the one turned on is
        // handled, so each change saves once.
        if (toggle.isOn == false)
        {
            return;
        }

        SetPreference.Self.SoundIsOn = (toggle == _view.ic_SoundOn);
        SetPreference.Self.SavePrefs();

        AudioClipManager.Instance.UpdatePreference();
    }

    private void OnToggleVideoSound(Toggle toggle)
    {
        if (toggle.isOn == false)
        {
            return;
        }

        SetPreference.Self.VideoSoundIsOn = (toggle == _view.ic_VideoSoundOn);
        SetPreference.Self.SavePrefs();

    }


    protected override void OnBackPressed()
    {
        // The back key goes through the close button's handlers so it hides the form just as a tap
        // would; without the view or the button it falls back to the base behaviour.
        if (_view && _view.ic_Close)
        {
            _view.ic_Close.onClick.Invoke();
        }
        else
        {
            base.OnBackPressed();
        }
    }

    //契約書
    public void Btn_Contract()
    {
        _view.ic_Title.text = R_String.Get(351);
        _view.ic_Note.text = R_Term.Get(1);
        _view.ic_About.SetActive(true);
    }

    //使用條款
    public void Btn_Terms()
    {
        _view.ic_Title.text = R_String.Get(355);
        _view.ic_Note.text = R_Term.Get(2);
        _view.ic_About.SetActive(true);
    }

    //關於我們
    public void Btn_About()
    {
        _view.ic_Title.text = R_String.Get(357);
        _view.ic_Note.text = R_Term.Get(3);
        _view.ic_About.SetActive(true);
    }

    //客服連線
    public void Btn_Customer()
    {
        Application.OpenURL(R_String.Get(378));
    }
}
