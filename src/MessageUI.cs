/*
 * On Create, links the message prefab's UI_Message to MessageDialog.UI and adds a Marquee to its
 * marquee object. DoMarquee then passes text to that Marquee.
 */
using UnityEngine;

using UnityEngine.UI;

public class MessageUI : UIController
{
    private GameObject _show;
    private Image _mask_back;
    private Marquee _marquee;    // 跑馬燈

    protected override void Create()
    {
        UI_Message uiMessage = this.PrefabObject.transform.GetComponent<UI_Message>();
        MessageDialog.UI = uiMessage;

        MessageDialog.UI.ic_Marquee.SetActive(true);
        _marquee = MessageDialog.UI.ic_Marquee.AddComponent<Marquee>();
    }

    public void DoMarquee(string message) {

        // _marquee is set only in Create, so calls made before Create do nothing.
        if (_marquee)
        {
            _marquee.Run(message);
        }
    }
}
