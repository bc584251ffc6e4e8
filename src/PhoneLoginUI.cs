/*
 * Builds the two-page phone binding form over PhoneLoginView and forwards its buttons to the
 * shared PhoneLogin object. Page 0 takes the name, country code and phone number and requests a
 * code. Page 1 locks those fields and shows the code box and verify button. Each button copies the
 * current input texts into PhoneLogin before calling SendCommand, and PhoneLogin switches to page
 * 1 through SetPage_Verify when the request succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhoneLoginUI : UIController
{
    private PhoneLogin _phoneLogin;
    public PhoneLoginView view;

    /// <summary>
    /// 0 for the request page, 1 for the code page; it decides what the back button does.
    /// </summary>
    private byte _page;

    private string[] _InternationalCodes;
    protected override void Create()
    {
        _phoneLogin = CommonObject<PhoneLogin>.Object;

        UIControl.GetObject(PrefabObject, out view);
        view.ic_Back.GetComponent<Button>().onClick.AddListener(
            delegate
            {
                // While a redirect is stored, which is whenever OpenUI received a non-null action,
                // the back button does nothing.
                if (_phoneLogin._GotoRedirect != null)
                {
                    return;
                }
                // On page 0, leaving needs confirmation and then force-closes, skipping the
                // redirect. On page 1, it returns to page 0 and clears the typed code.
                if (_page == 0) // 請求驗證碼頁面
                {
                    MessageDialog.Show(PhoneLogin.MESSAGE_22, delegate
                    {
                        _phoneLogin.CloseUI(true);
                    });
                }
                else // 輸入驗證碼頁面
                {
                    SetPage_RequestCode();
                }
            });

        // Dropdown options are the labels at even positions of the '|'-split list. The selected
        // caption is later matched exactly against those labels in IsValid_PhoneNumber.
        List<string> texts = new List<string>();
        _InternationalCodes = CStr.InternationalCode.Split('|');
        for (int i = 0; i < _InternationalCodes.Length; i += 2)
        {
            texts.Add(_InternationalCodes[i]);
        }
        view.ic_InternationalCode.AddOptions(texts);

        view.ic_GetVerifiedCode.onClick.AddListener(delegate
        {
            _phoneLogin.TrueName = view.ic_TrueName.text;
            _phoneLogin.InternationalCode = view.ic_InternationalCode.captionText.text;
            _phoneLogin.PhoneNumber = view.ic_PhoneNumber.text;
            _phoneLogin.SendCommand(PhoneLogin.EventCommand.RequestCode);
        });
        view.ic_Verify.onClick.AddListener(delegate
        {
            _phoneLogin.VerifyString = view.ic_VerifiedCode.text;
            _phoneLogin.SendCommand(PhoneLogin.EventCommand.VerifyCode);
        });
        view.ic_ServiceTerm.onClick.AddListener(delegate
        {
        });

        // The form always starts on the request page.
        SetPage_RequestCode();
    }

    /// <summary>
    /// Unlocks the name and phone fields, clears and hides the code box, and swaps the verify
    /// button for the request button.
    /// </summary>
    public void SetPage_RequestCode()
    {
        _page = 0;

        view.ic_TrueName.interactable = true;
        view.ic_PhoneNumber.interactable = true;

        view.ic_VerifiedCode.text = string.Empty;      // 清除驗證碼
        view.ic_VerifiedCode.transform.parent.gameObject.SetActive(false); // 隱藏驗證輸入框
        view.ic_Prompt.text = R_String.Get(PhoneLogin.STRING_74);   // 提出驗證碼說明

        view.ic_GetVerifiedCode.transform.parent.gameObject.SetActive(true); // 開啟請求經驗碼按鈕
        view.ic_Verify.transform.gameObject.SetActive(false);                      // 隱藏驗證按鈕
    }
    /// <summary>
    /// Locks the name and phone fields so they keep showing what was sent, and shows an empty code
    /// box with the verify button.
    /// </summary>
    public void SetPage_Verify()
    {
        _page = 1;

        view.ic_TrueName.interactable = false;
        view.ic_PhoneNumber.interactable = false;

        view.ic_VerifiedCode.text = string.Empty;      // 清除驗證碼
        view.ic_VerifiedCode.transform.parent.gameObject.SetActive(true);   // 開啟驗證輸入框
        view.ic_Prompt.text = R_String.Get(PhoneLogin.STRING_79);   // 提出驗證碼說明

        view.ic_GetVerifiedCode.transform.parent.gameObject.SetActive(false); // 隱藏請求經驗碼按鈕
        view.ic_Verify.transform.gameObject.SetActive(true);                        // 開啟驗證按鈕
    }

    /// <summary>
    /// When the view has a back button, the device back key goes through the same handler as the
    /// on-screen back button.
    /// </summary>
    protected override void OnBackPressed()
    {
        if (view && view.ic_Back)
        {
            view.ic_Back.GetComponent<Button>().onClick.Invoke();
            return;
        }
        base.OnBackPressed();

    }
}
