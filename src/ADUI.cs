/*
 * Advert screen bound to the shared AdvertiseControl: its two buttons forward to GoBack and
 * GoClick, and each show reloads the image from the control's current Data.
 */
using System;
using UnityEngine.UI;

public class ADUI : UIController
{
    AdvertiseControl _adControl;
    ADUIPrefab _adUI;

    protected override void Create()
    {
        _adControl = CommonObject<AdvertiseControl>.Object;
        _adUI = PrefabObject.GetComponent<ADUIPrefab>();

        _adUI.ic_GoBack.onClick.AddListener(() => { _adControl.GoBack(); });
        _adUI.ic_Action.onClick.AddListener(() => { _adControl.GoClick(); });

        EventHandler.OnShowForm = OnShowForm;
    }

    void OnShowForm()
    {
        R_AD data = _adControl.Data;
        _adUI.ic_Image.LoadSprite(data.SpriteName);
    }

    protected override void OnBackPressed()
    {
        // The back key replays the back button's click, so it runs the same GoBack path as a tap.
        if (_adUI && _adUI.ic_GoBack)
        {
            _adUI.ic_GoBack.onClick.Invoke();
        }
        else
        {
            base.OnBackPressed();
        }
    }
}
