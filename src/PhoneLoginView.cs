/*
 * Holds the Inspector-assigned widgets of the phone binding form; PhoneLoginUI reads them and
 * wires up the buttons and the dropdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneLoginView : MonoBehaviour
{
    [Header("Page 0")]
    public Button ic_Back;

    [Header("真實姓名")]
    public InputField ic_TrueName;

    [Header("國碼")]
    public Dropdown ic_InternationalCode;

    [Header("手機號碼")]
    public InputField ic_PhoneNumber;

    [Header("驗證碼")]
    public InputField ic_VerifiedCode;

    [Header("提示文字")]
    public Text ic_Prompt;

    [Header("領取驗證碼")]
    public Button ic_GetVerifiedCode;

    [Header("進行驗證")]
    public Button ic_Verify;

    [Header("合約與條款")]
    public Button ic_ServiceTerm;

    public Text ic_Description;
}
